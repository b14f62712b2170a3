// Stand-in for Gurock SmartInspect (logging library not served by any package registry).
namespace Gurock.SmartInspect
{
    /// <summary>Kind of a log entry; written to the log file beside the level.</summary>
    public enum LogEntryType
    {
        Separator,
        EnterMethod,
        LeaveMethod,
        EnterThread,
        LeaveThread,
        Message,
        Warning,
        Error,
        Fatal,
        Debug,
        Verbose,
        Exception,
        Object,
        Text,
        Graphic,
        VariableValue,
        Watch
    }
}
