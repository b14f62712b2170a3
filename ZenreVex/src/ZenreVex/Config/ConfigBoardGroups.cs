/*
 * Stores three lists of board group ids, one each for flop, turn and river, in a protobuf file
 * under the config directory, and loads it once through the static Instance. GetAllBoardGroupsIds
 * merges the three lists into one sequence without repeats.
 */
using Common;
using Newtonsoft.Json;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.Config
{
    [Serializable]
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigBoardGroupsViewModel))]
    public class ConfigBoardGroups : SingleFileObject<ConfigBoardGroups>
    {
        static ConfigBoardGroups instance;
        /// <summary>
        /// The first read creates the object and loads it from disk; every later read returns that
        /// same cached object.
        /// </summary>
        public static ConfigBoardGroups Instance => instance ?? (instance = new ConfigBoardGroups().Load());

        [ProtoMember(1)]
        public List<int> FlopGroups = new List<int>();
        [ProtoMember(2)]
        public List<int> TurnGroups = new List<int>();
        [ProtoMember(3)]
        public List<int> RiverGroups = new List<int>();

        public ConfigBoardGroups() : base(new SaveLoadObjectProto(), Directories.Config + "\\" + "BoardGroups" + ".cg2")
        {
        }

        public IEnumerable<int> GetAllBoardGroupsIds()
        {
            // Union keeps first-seen order and drops repeats, so flop [3,5] and turn [5,7] give
            // 3,5,7.
            return FlopGroups.Union(TurnGroups).Union(RiverGroups);
        }
    }
}
