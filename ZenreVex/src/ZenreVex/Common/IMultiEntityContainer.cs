/*
 * Exposes a settable integer entity id for an object that holds a multi-entity.
 */
namespace ZenreVex.Common
{
    public interface IMultiEntityContainer
    {
        int EntityId { get; set; }
    }
}
