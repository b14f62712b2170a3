/*
 * Describes a built range report result: the report settings it was built from, player and hand
 * counts, build time and large object ids. RangeReportResult pairs such a header with its data.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Helpers;
using ZenreVex.Import.Entities;
using ZenreVex.Model;
using ZenreVex.Poker;
using Npgsql;
using ProtoBuf;

namespace ZenreVex.RangeResearch
{
    [ProtoContract]
    public class RangeReportResultHeader
    {
        [ProtoMember(1)] public RangeReport Report;
        [ProtoMember(2)] public int PlayersProcessed;
        [ProtoMember(3)] public int PlayersFound;
        [ProtoMember(4)] public int PlayersLoaded;
        [ProtoMember(5)] public bool IsSavedAsLargeObjects;
        /// <summary>
        /// Starts as an empty list, so a new header never holds a null id list.
        /// </summary>
        [ProtoMember(6)] public List<uint> LargeObjectIds = new List<uint>();
        [ProtoMember(7)] public int HandsProcessed;
        [ProtoMember(8)] public DateTime DateBuilt;

        public RangeReportResultHeader()
        {
        }

        /// <summary>
        /// playersFound comes before playersProcessed here, the reverse of their member order.
        /// </summary>
        public RangeReportResultHeader(RangeReport options, int playersFound, int playersProcessed, int playersLoaded, int handsProcessed
            , DateTime dateBuilt)
        {
            Report = options;
            PlayersFound = playersFound;
            PlayersProcessed = playersProcessed;
            PlayersLoaded = playersLoaded;
            HandsProcessed = handsProcessed;
            DateBuilt = dateBuilt;
        }

        /// <summary>
        /// Resets counts and storage fields but keeps Report and DateBuilt, so the header still
        /// names its settings and build time.
        /// </summary>
        public void ClearData()
        {
            LargeObjectIds = new List<uint>();
            IsSavedAsLargeObjects = false;
            PlayersFound = 0;
            PlayersLoaded = 0;
            PlayersProcessed = 0;
            HandsProcessed = 0;
        }
    }

    public class RangeReportResult
    {
        public RangeReportResultHeader Header;
        public RangeReportResultData Data;
    }
}
