// Stand-in for Gurock SmartInspect (logging library not served by any package registry).
namespace Gurock.SmartInspect
{
    /// <summary>Log levels in rising order; entries below SmartInspect.Level are dropped.</summary>
    public enum Level
    {
        Debug,
        Verbose,
        Message,
        Warning,
        Error,
        Fatal,
        Control
    }
}
