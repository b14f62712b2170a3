/*
 * Common data of a dynamic message: its type, game number, table window handle as a native-size
 * integer, and the original message text.
 */
namespace ZenreVex.Hud
{
    public interface IDynamicMessageData
    {
        DynamicMessageTypes Type { get; set; }
        long GameNumber { get; set; }
        nint TableHwnd { get; set; }
        string OriginalMessage { get; set; }
    }
}
