using System;
using ZenreVex.Poker;

namespace ZenreVex.Hud
{
    /// <summary>
    /// Identifies where a HUD element is placed: the room, table size and game range of the table,
    /// the seat (0 is the table-level spot of the menu and the board), the element's id in its
    /// page, and whether it belongs to the replayer, to the shown-cards layer or to the auto-HUD.
    /// Saved positions (HudElementPosition) are matched against it.
    /// </summary>
    public readonly struct HudElementPositionParams : IEquatable<HudElementPositionParams>
    {
        public readonly Rooms Room;
        public readonly int TableSize;
        public readonly GameTypesRange GameTypesRange;
        public readonly int SeatNmb;
        public readonly Guid ElementGuid;
        public readonly bool IsReplayer;
        public readonly bool IsShownCards;
        public readonly bool IsAutoHud;

        public HudElementPositionParams(Rooms room, int tableSize, GameTypesRange gameTypesRange, int seatNmb,
            Guid elementGuid, bool isReplayer, bool isShownCards = false, bool isAutoHud = false)
        {
            Room = room;
            TableSize = tableSize;
            GameTypesRange = gameTypesRange;
            SeatNmb = seatNmb;
            ElementGuid = elementGuid;
            IsReplayer = isReplayer;
            IsShownCards = isShownCards;
            IsAutoHud = isAutoHud;
        }

        /// <summary>
        /// A stat page item, known by its id in the page; saved positions key it by a Guid made of
        /// that id.
        /// </summary>
        public HudElementPositionParams(Rooms room, int tableSize, GameTypesRange gameTypesRange, int seatNmb,
            int elementIdInPage, bool isReplayer, bool isShownCards = false, bool isAutoHud = false)
            : this(room, tableSize, gameTypesRange, seatNmb, new Guid(elementIdInPage, 0, 0, new byte[8]), isReplayer, isShownCards, isAutoHud)
        {
        }

        /// <summary>
        /// The same element at the same place, on a real table or in the replayer.
        /// </summary>
        public bool EqualsIgnoringIsReplayer(HudElementPositionParams other)
        {
            return Room == other.Room
                && TableSize == other.TableSize
                && Equals(GameTypesRange, other.GameTypesRange)
                && SeatNmb == other.SeatNmb
                && ElementGuid.Equals(other.ElementGuid)
                && IsShownCards == other.IsShownCards
                && IsAutoHud == other.IsAutoHud;
        }

        public bool Equals(HudElementPositionParams other)
        {
            return EqualsIgnoringIsReplayer(other) && IsReplayer == other.IsReplayer;
        }

        public override bool Equals(object obj)
        {
            return obj is HudElementPositionParams other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = (int)Room;
                hash = hash * 397 ^ TableSize;
                hash = hash * 397 ^ SeatNmb;
                hash = hash * 397 ^ ElementGuid.GetHashCode();
                return hash;
            }
        }
    }
}
