/*
 * Carries one player's parsed tournament result: nickname, finishing place, prize, number of
 * entries, and flags for the hero and for a satellite winner, serialized with protobuf-net field
 * numbers.
 */
using ProtoBuf;

namespace ZenreVex.ParseAndProcess.Entities
{
    /// <summary>
    /// Class provides parsed data about player who played in tournament
    /// </summary>
    [ProtoContract]
    public class PlayerTournamentSummaryParseData
    {
        private string nickname;
        private int place;
        private double prize;
        /// <summary>
        /// Starts at 1, so a player counts as one entry unless parsing sets another value.
        /// </summary>
        private int entriesCount = 1;
        private bool isHero;
        private bool isSatelliteWinner;

        [ProtoMember(1)]
        public string Nickname
        {
            get { return nickname; }
            set { nickname = value; }
        }

        [ProtoMember(2)]
        public int Place
        {
            get { return place; }
            set { place = value; }
        }

        [ProtoMember(3)]
        public double Prize
        {
            get { return prize; }
            set { prize = value; }
        }

        /// <summary>
        /// IsRequired makes protobuf-net always write this value, so an explicit 0 survives a round
        /// trip instead of coming back as the default of 1.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public int EntriesCount
        {
            get { return entriesCount; }
            set { entriesCount = value; }
        }

        [ProtoMember(5)]
        public bool IsHero
        {
            get { return isHero; }
            set { isHero = value; }
        }

        [ProtoMember(6)]
        public bool IsSatelliteWinner
        {
            get { return isSatelliteWinner; }
            set { isSatelliteWinner = value; }
        }
    }
}
