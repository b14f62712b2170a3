/*
 * Forces RDC as the currency for RedDragon hands. It sets the hand-start message's currency after
 * checking the room, and replaces each "¥" and "CNY" in hand-history text.
 */
using ZenreVex.Poker;

namespace ZenreVex.Integration
{
    public static class RedDragonBackwardCompability
    {
        public static void ConvertCurrency(IntegratedHandStartMsg msg)
        {
            if (msg.Room != Rooms.RedDragon)
            {
                throw new System.InvalidOperationException("Expecting RedDragon room");
            }

            msg.Currency = JalriVo.Currency.RDC;
        }

        public static string ConvertHandHistoryCurrency(string hh) => 
            hh.Replace("¥", "RDC").Replace("CNY", "RDC");
    }
}
