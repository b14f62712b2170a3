/*
 * Exposes a single settable flag saying whether display options are hidden.
 */
namespace ZenreVex.Common
{
    public interface IHasIsDisplayOptionsHidden
    {
        bool IsDisplayOptionsHidden { get; set; }
    }
}
