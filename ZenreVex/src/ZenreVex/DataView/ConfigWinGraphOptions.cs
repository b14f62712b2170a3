/*
 * Stores two sets of win-graph options, one for cash games and one for tournaments, in a protobuf
 * file under the working directory's Config folder. It also offers a shared instance that is
 * loaded on first use. Callers choose a set by the tournament flag through GetOptions and
 * SetOptions.
 */
using System;
using Common;
using ProtoBuf;

namespace ZenreVex.DataView
{
    [ProtoContract]
    public class ConfigWinGraphOptions : SingleFileObject<ConfigWinGraphOptions>
    {
        static ConfigWinGraphOptions _instance;
        public static ConfigWinGraphOptions Instance
        {
            // The first access builds a new object, calls Load and keeps the result. Later
            // accesses return that cached object.
            get { return _instance ?? (_instance = new ConfigWinGraphOptions().Load()); }
        }

        [ProtoMember(1)]
        public WinGraphOptions CashOptions = new WinGraphOptions();

        [ProtoMember(2)]
        public WinGraphOptions TournamentOptions = new WinGraphOptions { AmountUnits = AmountUnits.USD };


        public ConfigWinGraphOptions() : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\Config\\WinGraphOptions.cg")
        {
        }

        public WinGraphOptions GetOptions(bool isTournament) => isTournament ? TournamentOptions : CashOptions;
        public ConfigWinGraphOptions SetOptions(WinGraphOptions options, bool isTournament)
        {
            if(isTournament)
                TournamentOptions = options;
            else
                CashOptions = options;

            // Returns the same object so that calls can be chained.
            return this;
        }
    }
}
