using System.Collections.Generic;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Config;
using ZenreVex.Poker;

namespace ZenreVex.MarkedHands
{
    /// <summary>
    /// The hands with notes or labels, kept in one file, Config\RemarkedHands.cg, loaded when the
    /// repository is created and written after each change.
    /// </summary>
    public class RemarkedHandsRepository
    {
        private readonly object _lock = new object();
        private readonly ISaveLoadObjectService _saveLoad = new SaveLoadObjectProto();
        private readonly string _path = $@"{Directories.Config}\RemarkedHands.cg";
        private readonly RemarkedHandsList _hands;

        public RemarkedHandsRepository()
        {
            _hands = _saveLoad.TryLoadObject<RemarkedHandsList>(_path) ?? new RemarkedHandsList();
        }

        public RemarkedHand FindRemarkedHand(Rooms room, long gameNumber)
        {
            lock (_lock)
            {
                return _hands.Hands.FirstOrDefault(h => h.Room == room && h.GameNumber == gameNumber);
            }
        }

        public bool HasRemarks(Rooms room, long gameNumber)
        {
            return FindRemarkedHand(room, gameNumber)?.HasRemarks == true;
        }

        /// <summary>
        /// Stores the hand in place of the one with the same room and game number; a hand left
        /// without notes and labels is dropped.
        /// </summary>
        public void Save(RemarkedHand hand)
        {
            lock (_lock)
            {
                _hands.Hands.RemoveAll(h => h.Room == hand.Room && h.GameNumber == hand.GameNumber);
                if (hand.HasRemarks)
                    _hands.Hands.Add(hand);
                _saveLoad.SaveObject(_path, _hands);
            }
        }

        [ProtoContract]
        public class RemarkedHandsList
        {
            [ProtoMember(1)]
            public List<RemarkedHand> Hands = new List<RemarkedHand>();
        }
    }
}
