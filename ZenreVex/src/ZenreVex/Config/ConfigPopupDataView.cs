/*
 * Holds the popup data view settings, saved with protobuf to PopupDataView.cg in the config
 * directory and shared through a lazily loaded instance.
 */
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
    [ViewModel(typeof(ConfigPopupDataViewViewModel))]
    public class
        ConfigPopupDataView : SingleFileObject<ConfigPopupDataView>
    {
        private static ConfigPopupDataView instance;

        public static ConfigPopupDataView I => instance ?? (instance = new ConfigPopupDataView().Load());

        public static ConfigPopupDataView Instance => I;
        
        /// <summary>
        /// Declared first but tagged 4: protobuf matches saved values by tag number, not
        /// declaration order, so moving members is harmless while renumbering a tag misreads older
        /// files.
        /// </summary>
        [ProtoMember(4)]
        public bool AddLeadingZeroToSingleDigitStats = false;

        [ProtoMember(1, IsRequired = true)]
        public bool ShowAutoVsHero = true;
        [ProtoMember(2, IsRequired = true)]
        public int MinOppsToShowAutoVsHero = 15;
        [ProtoMember(3, IsRequired = true)]
        public int MinOppsToSubstituteByAutoVsHero = 50;

        public ConfigPopupDataView() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\PopupDataView.cg") { }
    }
}
