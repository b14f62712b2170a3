namespace App.Choices
{
    /// <summary>
    /// Who a seat's player is: numeric uuid, shown id and nickname, plus the seat when known.
    /// </summary>
    public class PlayerId
    {
        public long Uuid;
        public string ShowId;
        public string Nickname;
        public int SeatNmb;
        public bool IsHeroVerified;

        public string Nick => Nickname;
        public string NickValue { get => Nickname; set => Nickname = value; }

        /// <summary>
        /// The shown id as a number; 0 when it is missing or not numeric.
        /// </summary>
        public long a() => long.TryParse(ShowId, out var showId) ? showId : 0L;

        public bool IsNotEmpty() => Uuid != 0 || ShowId != null || !string.IsNullOrEmpty(Nickname);

        /// <summary>
        /// True when both ids name the same player: equal uuid, else equal shown id, else equal nickname.
        /// </summary>
        public bool FromRecord(PlayerId other)
        {
            if (other == null)
                return false;
            if (Uuid != 0 && other.Uuid != 0)
                return Uuid == other.Uuid;
            if (ShowId != null && other.ShowId != null)
                return ShowId == other.ShowId;
            return !string.IsNullOrEmpty(Nickname) && Nickname == other.Nickname;
        }

        public bool A(PlayerId other) => FromRecord(other);
        public bool Matches(PlayerId other) => FromRecord(other);

        public override string ToString() => $"{Nickname} uuid={Uuid} show={ShowId} seat={SeatNmb}";
    }
}
