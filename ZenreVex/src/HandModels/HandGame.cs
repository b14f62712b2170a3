using ZenreVex.Poker;

namespace HandModels
{
    /// <summary>
    /// The game of a hand as the per-player report record reads it: stakes, table size, money
    /// currency, and the hand with its flags (Combo).
    /// </summary>
    public class HandGame
    {
        public HandGame(HandRecord hand)
        {
            Combo = hand;
        }

        public HandRecord Combo { get; }

        public double BigBlind => Combo.BigBlindAmount;

        public int MaxPlayers => Combo.TableSize;

        public Currencies Currency => Combo.Currency ?? Currencies.Undefined;
    }
}
