/*
 * Steps through hands for a hand plot, with checks that report whether a next or a previous hand
 * exists.
 */
namespace ZenreVex.DataView
{
    public interface IHandPlotNavigationProvider
    {
        HandModels.HandRecord NextHand();
        HandModels.HandRecord PreviousHand();

        bool HasNextHand();
        bool HasPreviousHand();
    }
}
