using App.Choices;

namespace HandFrameBuilding
{
    /// <summary>
    /// One verified seat of a seats set: the identity read at the seat.
    /// </summary>
    public class PlayerEntry
    {
        public PlayerIdentity Identity;

        public int? SeatNumber => Identity?.SeatNumber?.Current();

        public long? NumericId => Identity?.Uuid?.Current();

        public string Nickname => Identity?.Nickname?.Current();

        public PlayerIdentity GetPlayer() => Identity;
    }
}
