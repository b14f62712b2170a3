/*
 * Told of the nickname of the player who is highlighted in a hand plot.
 */
namespace ZenreVex.DataView
{
    public interface IHandPlotViewStateObserver
    {
        void OnPlayerHighlighted(string nickname);
    }
}
