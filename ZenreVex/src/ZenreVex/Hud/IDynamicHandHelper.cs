/*
 * Turns a received message string into a hand record.
 */
using HandModels;

namespace ZenreVex.Hud
{
    public interface IDynamicHandHelper
    {
        HandRecord OnReceived(string msg);
    }
}
