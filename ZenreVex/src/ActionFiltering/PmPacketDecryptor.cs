using System;
using System.Linq;
using System.Security.Cryptography;
using Common;

namespace CalsaLiaTrafficBridge
{
    /// <summary>
    /// Opens an encrypted PokerMaster packet with a session's traffic key: AES over the packet
    /// body, whose first 16 bytes are the IV. A wrong key yields null.
    /// </summary>
    public class PmPacketDecryptor
    {
        private const int IvLength = 16;

        public byte[] Decrypt(byte[] packet, byte[] keyBytes)
        {
            if (packet == null || keyBytes == null || packet.Length <= IvLength)
                return null;

            try
            {
                return SymmetricCryptHelper.Decrypt(packet.Skip(IvLength).ToArray(), keyBytes, packet.Take(IvLength).ToArray());
            }
            catch (CryptographicException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
