/*
 * Hand history formats, numbered 0 to 3.
 */
namespace ZenreVex.Integration
{
    public enum IntegratedHandHistoryFormats
    {
        Original,
        Stars,
        Pacific,
        WPN
    }
}
