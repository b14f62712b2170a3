using System;
using Common;
using ProtoBuf;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Sessions window settings kept in one protobuf file: the last player or alias, the period
    /// and the cash or tournament mode.
    /// </summary>
    [ProtoContract]
    public class ConfigSessions : SingleFileObject<ConfigSessions>
    {
        static ConfigSessions _instance;
        public static ConfigSessions I => _instance ?? (_instance = new ConfigSessions().Load());

        [ProtoMember(1)]
        public NicknameRoom? LastSelectedPlayer;
        [ProtoMember(2)]
        public int LastSelectedAliasId;
        [ProtoMember(3)]
        public ReportDateRange DateRange = new ReportDateRange { AllTime = true };
        [ProtoMember(4)]
        public bool IsTourniesSessionsSelected;

        public ConfigSessions() : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\Config\\Sessions.cg")
        {
        }
    }
}
