using Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// How stat popups open, stored at Config\StatsPopupGeneral.cg.
    /// </summary>
    [ProtoContract]
    public class ConfigStatsPopupGeneral : SingleFileObject<ConfigStatsPopupGeneral>
    {
        private static ConfigStatsPopupGeneral instance;

        public static ConfigStatsPopupGeneral I => instance ?? (instance = new ConfigStatsPopupGeneral().Load());

        [ProtoMember(1, IsRequired = true)]
        public bool OpenAssignedPopupOnMouseClick;
        [ProtoMember(2, IsRequired = true)]
        public bool HideDefaultPopupIfAssigned;
        [ProtoMember(3, IsRequired = true)]
        public int StatsPopupOnHoverDelayInHud = 500;
        [ProtoMember(4, IsRequired = true)]
        public int StatsPopupOnHoverDelayInPopup = 300;

        public ConfigStatsPopupGeneral() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\StatsPopupGeneral.cg") { }

        /// <summary>
        /// The hover delay in ms before a popup opens: the HUD one for read-only (HUD) views, else
        /// the popup one.
        /// </summary>
        public static int HoverDelay(bool isHud) => isHud ? I.StatsPopupOnHoverDelayInHud : I.StatsPopupOnHoverDelayInPopup;
    }
}
