/*
 * Two message sources, numbered 0 and 1.
 */
namespace ZenreVex.Integration
{
    public enum IntegratedMessageSources
    {
        IntegratedModule,
        CalsaLiaApi
    }
}
