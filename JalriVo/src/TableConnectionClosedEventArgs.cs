/*
 * Event payload carrying the table connection that was closed.
 */
namespace JalriVo
{
    public class TableConnectionClosedEventArgs
    {
        public PokerTableConnection PokerTableConnection;
    }
}
