using ZenreVex.Model;

namespace ZenreVex.Common
{
    public interface IHasPopup
    {
        /// <summary>
        /// The popup attached to this item; the model type comes from ZenreVex.Model.
        /// </summary>
        Popup Popup { get; set; }
    }
}
