/*
 * Exposes per-room metadata as extension methods on Rooms, each backed by a static
 * EnumAttributesCache that looks up one attribute type on the enum member. Most members only test
 * whether the cache returns an attribute, with null meaning absent. GetName, GetClassName,
 * GetAbbreviation and the list getters read the attribute's payload instead. A few answers are
 * fixed in code rather than in attributes: lobby labels come from a switch, and the standard-room
 * test combines an attribute check with a fixed list of rooms.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Hud;
using ZenreVex.Poker;

namespace App.Choices
{
    public static class RoomAttributeExtensions
    {
        #region Attributes

        private static readonly EnumAttributesCache<Rooms, NameAttribute> Names =
            new EnumAttributesCache<Rooms, NameAttribute>();

        private static readonly EnumAttributesCache<Rooms, AbbreviationAttribute> Abbreviations =
            new EnumAttributesCache<Rooms, AbbreviationAttribute>();


        private static readonly EnumAttributesCache<Rooms, ClassNameAttribute> ClassNames =
            new EnumAttributesCache<Rooms, ClassNameAttribute>();

        private static readonly EnumAttributesCache<Rooms, SupportedAttribute> SupportRooms =
            new EnumAttributesCache<Rooms, SupportedAttribute>();

        private static readonly EnumAttributesCache<Rooms, LimitObservedHandsAttribute> ObservedHandsPerTournament =
            new EnumAttributesCache<Rooms, LimitObservedHandsAttribute>();

        private static readonly EnumAttributesCache<Rooms, HhConvertersAttribute> HhConverters =
            new EnumAttributesCache<Rooms, HhConvertersAttribute>();

        private static readonly EnumAttributesCache<Rooms, OwnInjectionAttribute> OwnInjections =
            new EnumAttributesCache<Rooms, OwnInjectionAttribute>();

        private static readonly EnumAttributesCache<Rooms, SideSoftwareAttribute> SideSoftwareAttributes =
            new EnumAttributesCache<Rooms, SideSoftwareAttribute>();

        private static readonly EnumAttributesCache<Rooms, PokerMasterAlternativeAttribute> PokerMasterAttributes =
            new EnumAttributesCache<Rooms, PokerMasterAlternativeAttribute>();

        private static readonly EnumAttributesCache<Rooms, HiddenInUserInterface> HiddenInUserInterfaces =
            new EnumAttributesCache<Rooms, HiddenInUserInterface>();

        /// <summary>
        /// Falls back to the enum identifier, so a room without a NameAttribute still gets a
        /// non-null display name.
        /// </summary>
        public static string GetName(this Rooms room) => Names.GetValue(room)?.Value ?? room.ToString();

        /// <summary>
        /// Unlike GetName there is no fallback here: the result is null when the room has no
        /// ClassNameAttribute.
        /// </summary>
        public static string GetClassName(this Rooms room) => ClassNames.GetValue(room)?.Value;

        /// <summary>
        /// Only the attribute's presence matters; its contents are never read here.
        /// </summary>
        public static bool HasLimitObservedHands(this Rooms room) => ObservedHandsPerTournament.GetValue(room) != null;

        /// <summary>
        /// <exception cref="System.InvalidOperationException">Case of no abbreviation attribute found for the given room</exception>
        /// </summary>
        public static string GetAbbreviation(this Rooms room)
        {
            var abbr = Abbreviations.GetValue(room);
            if (abbr == null)
            {
                throw new System.InvalidOperationException("No abbreviation for room = " + room);
            }
            return abbr.Value;
        }

        public static List<HhConverters> GetHhConverters(this Rooms room)
        {
            var attribute = HhConverters.GetValue(room);

            // A missing attribute yields a new empty list, so callers such as HasHhConverters can
            // count without checking for null.
            return attribute?.Converters ?? new List<HhConverters>();
        }

        public static bool HasHhConverters(this Rooms room)
        {
            // False both when the attribute is absent and when it lists no converters.
            return GetHhConverters(room).Count > 0;
        }

        public static List<SideSoftware> GetSideSoftwares(this Rooms room)
        {
            var attribute = SideSoftwareAttributes.GetValue(room);

            return attribute?.SideSoftwares ?? new List<SideSoftware>();
        }

        public static bool HasOwnInjection(this Rooms room)
        {
            return OwnInjections.GetValue(room) != null;
        }

        public static bool IsHiddenInUserInterface(this Rooms room)
        {
            return HiddenInUserInterfaces.GetValue(room) != null;
        }

        public static string GetLobbyLabel(this Rooms room)
        {
            // Any room not listed falls through to the default, which gives the same label as the
            // first case.
            switch (room)
            {
                case Rooms.PokerStars:
                    return "Zoom";
                case Rooms.PartyPoker:
                    return "FF";
                case Rooms.Pacific:
                    return "SNAP";
                case Rooms.Winamax:
                    return "Go Fast";
                default:
                    return "Zoom";
            }
        }

        public static bool HasPokerMasterAlternative(this Rooms room)
        {
            // The room compared by value counts as having the alternative even when it carries no
            // attribute.
            return room == Rooms.PokerMaster || PokerMasterAttributes.GetValue(room) != null;
        }

        public static bool IsStandardRoom(this Rooms room)
        {
            // True for every room without the alternative, plus the six listed rooms that have it.
            // The room that HasPokerMasterAlternative matches by value is not in this list, so it
            // returns false.
            return !room.HasPokerMasterAlternative() || 
                   room == Rooms.PokerBROS || 
                   room == Rooms.CityOfPoker || 
                   room == Rooms.PokerKingdom || 
                   room == Rooms.PokerKing || 
                   room == Rooms.WePoker ||
                   room == Rooms.UPoker;
        }

        public static bool IsSupported(this Rooms room)
        {
            return SupportRooms.GetValue(room) != null;
        }

        public static RoomsPriority GetPriority(this Rooms room)
        {
            // Uses the same SupportedAttribute test as IsSupported: supported rooms get High and
            // every other room gets Low.
            if (SupportRooms.GetValue(room) == null)
            {
                return RoomsPriority.Low;
            }

            return RoomsPriority.High;
        }
        #endregion
    }
}
