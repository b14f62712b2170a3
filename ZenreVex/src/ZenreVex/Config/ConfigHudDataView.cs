using System;
using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [ProtoContract]
    [Config]
    [AutoView]
    [ViewModel(typeof(ConfigHudDataViewViewModel))]
    public class
        ConfigHudDataView : SingleFileObject<ConfigHudDataView>
    {
        private static ConfigHudDataView instance;

        public static ConfigHudDataView I => instance ?? (instance = new ConfigHudDataView().Load());

        public static ConfigHudDataView Instance => I;

        /// <summary>
        /// Without an initializer or IsRequired, it starts false and protobuf-net leaves it out of
        /// the file while false.
        /// </summary>
        [ProtoMember(1)]
        public bool ShowOpportunities;
        [ProtoMember(4, IsRequired = true)]
        public int MinOppsToShowAutoVsHero = 15;
        [ProtoMember(5, IsRequired = true)]
        public int MinOppsToSubstituteByAutoVsHero = 50;

        [ProtoMember(6)]
        public bool ShowAutoVsHero = false;

        [ProtoMember(7)]
        public bool AddLeadingZeroToSingleDigitStats = false;

        public ConfigHudDataView() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\HudDataView.cg") { }
    }
}
