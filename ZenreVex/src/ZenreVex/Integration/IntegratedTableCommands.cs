/*
 * Table commands, numbered 0 to 4 in the order they are declared.
 */
namespace ZenreVex.Integration
{
    public enum IntegratedTableCommands
    {
        TableClosed,
        PopupOpened,
        PopupClosed,
        TableNeedReopen,
        EmulatorNeedRestart,
    }
}
