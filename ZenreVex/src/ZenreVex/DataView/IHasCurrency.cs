/*
 * Exposes a settable currency value.
 */
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public interface IHasCurrency
    {
        Currencies Currency { get; set; }
    }
}
