using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.DataView.Reports;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Reports window settings kept in one protobuf file: the last player or alias, the cash or
    /// tournament tab, and each report's period and filters.
    /// </summary>
    [ProtoContract]
    public class ConfigReports : SingleFileObject<ConfigReports>
    {
        static ConfigReports _instance;
        public static ConfigReports I => _instance ?? (_instance = new ConfigReports().Load());

        [ProtoMember(1)]
        public NicknameRoom? LastSelectedPlayer;
        [ProtoMember(2)]
        public int LastSelectedAliasId;
        [ProtoMember(3)]
        public bool IsCashReportsSelected = true;
        [ProtoMember(4)]
        public Dictionary<string, ReportDateRange> DateRanges = new Dictionary<string, ReportDateRange>();
        [ProtoMember(5)]
        public Dictionary<string, ReportFiltersStateInfo> LastFiltersInfos = new Dictionary<string, ReportFiltersStateInfo>();
        [ProtoMember(6)]
        public int MaxLastFiltersCount = 10;

        public ConfigReports() : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\Config\\Reports.cg")
        {
        }

        private static string GetKey(ReportTypes reportType, bool isTourney) => reportType + (isTourney ? ".Tourney" : ".Cash");

        public ReportDateRange GetDateRange(ReportTypes reportType, bool isTourney) =>
            DateRanges.TryGetValue(GetKey(reportType, isTourney), out var range) ? range : new ReportDateRange { AllTime = true };

        public void SetDateRange(ReportTypes reportType, ReportDateRange dateRange, bool isTourney) =>
            DateRanges[GetKey(reportType, isTourney)] = dateRange;

        public ReportFiltersStateInfo GetLastFiltersInfo(ReportTypes reportType, bool isTourney) =>
            LastFiltersInfos.TryGetValue(GetKey(reportType, isTourney), out var info) ? info : new ReportFiltersStateInfo();

        public void SetLastFiltersInfo(ReportTypes reportType, bool isTourney, ReportFiltersStateInfo info) =>
            LastFiltersInfos[GetKey(reportType, isTourney)] = info;
    }
}
