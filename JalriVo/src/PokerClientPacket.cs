/*
 * Wraps a byte array; the constructor stores the reference without copying it.
 */
namespace JalriVo
{
    public class PokerClientPacket
    {
        public byte[] Bytes;

        public PokerClientPacket(byte[] bytes)
        {
            this.Bytes = bytes;
        }
    }
}
