/*
 * Protobuf-serializable position keys for HUD items: HudPositionId names a placed item by room,
 * table size, game types range, item type, seat, item guid and context type, and HudPositionDelta
 * pairs such a key with a relative shift.
 */
using System;
using System.Windows;
using Common;
using JetBrains.Annotations;
using ProtoBuf;

namespace ZenreVex.Hud
{
    /// <summary>
    /// ProtoMember numbers fix the wire layout; renumbering them would stop earlier serialized data
    /// from reading back into the same properties.
    /// </summary>
    [ProtoContract]
    public class HudPositionId : ICloneable<HudPositionId>
    {
        [ProtoMember(1)]
        public Poker.Rooms Room { get; private set; }

        [ProtoMember(2)] public int TableSize { get; private set; }

        [ProtoMember(3)]
        public Poker.GameTypesRange GameTypesRange { get; private set; }

        [ProtoMember(4)]
        public HudPositionedItemTypes ItemType { get; private set; }

        [ProtoMember(5)]
        public int SeatNmb { get; private set; }

        [ProtoMember(6)]
        public Guid ItemGuid { get; private set; }

        [ProtoMember(7)]
        public HudPositionContextTypes ContextType { get; private set; }

        /// <summary>
        /// Parameterless constructor for protobuf deserialization, which fills the private setters.
        /// </summary>
        private HudPositionId()
        {
        }

        public HudPositionId(
            Poker.Rooms room,
            int tableSize,
            Poker.GameTypesRange gameTypesRange,
            HudPositionedItemTypes itemType,
            int seatNmb,
            Guid itemGuid,
            bool isReplayerContext,
            HudPositionContextTypes contextType
        )
        {
            Room = room;
            TableSize = tableSize;
            GameTypesRange = gameTypesRange;
            ItemType = itemType;
            SeatNmb = seatNmb;
            ItemGuid = itemGuid;
            ContextType = contextType;
        }

        [NotNull]
        public HudPositionId WithContextType(HudPositionContextTypes type)
        {
            // ContextType is set on the object Clone returns, not on this instance.
            HudPositionId clone = Clone();
            clone.ContextType = type;
            return clone;
        }

        public HudPositionId Clone() => global::Common.ObjectExtentions.CloneByProto(this);
    }

    [ProtoContract]
    public class HudPositionDelta
    {
        [CanBeNull]
        [ProtoMember(1)]
        public HudPositionId PositionId { get; private set; }

        /// <summary>
        /// Delta uses the same fraction-of-parent RelativePoint form that AutoHudMoved carries.
        /// </summary>
        [ProtoMember(2)]
        public RelativePoint Delta { get; private set; }

        private HudPositionDelta()
        {
        }

        public HudPositionDelta([CanBeNull] HudPositionId positionId, RelativePoint delta)
        {
            PositionId = positionId;
            Delta = delta;
        }
    }
}
