/*
 * Turns raw bytes into an object of a type the caller chooses.
 */
namespace JalriVo.Traffic.Interfaces
{
    public interface IPacketDeserializer
    {
        T Deserialize<T>(byte[] bytes);
    }
}
