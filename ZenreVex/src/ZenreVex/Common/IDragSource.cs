/*
 * Supplies the single object that a drag operation carries from its source.
 */
namespace ZenreVex.Common
{
    public interface IDragSource
    {
        object GetDragData();
    }
}
