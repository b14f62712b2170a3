/*
 * The four streets in play order, Preflop as 0 through River as 3.
 */
namespace ZenreVex.Integration
{
    public enum IntegratedMessageStreets
    {
        Preflop,
        Flop,
        Turn,
        River
    }
}
