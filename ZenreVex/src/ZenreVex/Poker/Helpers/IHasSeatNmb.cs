/*
 * Declares one read-write int SeatNmb property for implementing types to carry.
 */
namespace ZenreVex.Poker.Helpers
{
    public interface IHasSeatNmb
    {
        int SeatNmb { get; set; }
    }
}
