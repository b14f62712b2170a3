/*
 * A CashSessionViewModel subtype that adds no members; its constructor passes the session and
 * player provider to the base.
 */
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class CurrentCashSessionViewModel : CashSessionViewModel
    {
        public CurrentCashSessionViewModel(CashSession cashSession, IPlayersProvider players)
            : base(cashSession, players)
        {
            
        }  
    }
}
