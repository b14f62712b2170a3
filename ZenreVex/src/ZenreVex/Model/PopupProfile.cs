using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The statistics popup opened from a HUD.
    /// </summary>
    [ProtoContract]
    public class PopupProfile : MultiEntity, IHasPopup
    {
        [ProtoMember(1)]
        public Popup Popup { get; set; } = new Popup();

        public PopupProfile()
        {
        }

        public PopupProfile(Popup popup)
        {
            Popup = popup;
        }
    }
}
