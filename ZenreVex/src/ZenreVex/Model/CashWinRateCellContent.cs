using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Shows the player's cash win rate, styled like a text cell.
    /// </summary>
    [ProtoContract]
    public class CashWinRateCellContent : TextCellContent
    {
    }
}
