/*
 * Two kinds of process error, numbered 0 and 1.
 */
namespace ZenreVex.Integration
{
    public enum IntegratedProcessErrors
    {
        CatchedCrash,
        UnexpectedTermination,
    }
}
