using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Shows an icon when the player has notes.
    /// </summary>
    [ProtoContract]
    public class NotesIconCellContent : ProtoObject, IShoudBeShownIfStatisticsProhibited
    {
    }
}
