/*
 * Stores the data view display settings, saved with protobuf to DataViewGeneral.cg in the config
 * directory and reached through a lazily loaded shared instance.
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
    [ViewModel(typeof(ConfigDataViewGeneralViewModel))]
    public class ConfigDataViewGeneral: SingleFileObject<ConfigDataViewGeneral>
    {
        private static ConfigDataViewGeneral instance;       

        /// <summary>
        /// The first access constructs and loads the file; later reads return the cached object,
        /// and Instance returns the same object.
        /// </summary>
        public static ConfigDataViewGeneral I => instance ?? (instance = new ConfigDataViewGeneral().Load());

        public static ConfigDataViewGeneral Instance => I;

        /// <summary>
        /// protobuf-net writes IsRequired members even when they hold zero or false.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double MaxValueToDisplayOneDecimal = 10;
        [ProtoMember(3, IsRequired = true)]
        public bool Display99InsteadOf100 = true;
        [ProtoMember(4)]
        public double OppsFontSize = 10;
        [ProtoMember(5)]
        public string OppsForegroundBrush = "#FF808080";
        [ProtoMember(6, IsRequired = true)]
        public int MaxOppsToShowOpps = 15;

        [ProtoMember(7)]
        public bool IsOpportunitiesInScopes = false;
        [ProtoMember(8, IsRequired = true)]
        public double StatOpacityInCaseOfSmallSample = 0.5;
        [ProtoMember(9, IsRequired = true)]
        public int MaxOppsToEnableStatOpacity = 10;
        private double badgesSize = 16;
        [ProtoMember(10)]        
        public double BadgesSize { get => badgesSize; set => badgesSize = value; }
        public static double BagesSizeStatic => I.BadgesSize;

        public ConfigDataViewGeneral() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\DataViewGeneral.cg") { }

        /// <summary>
        /// Built anew on every read; the cast truncates the font size, so 10.5 becomes 10.
        /// </summary>
        public FontOptions OpportunitiesFontOptions => new FontOptions(OppsForegroundBrush, (int)OppsFontSize, false, false);
    }
}
