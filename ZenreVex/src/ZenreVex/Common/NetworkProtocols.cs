/*
 * Two transport protocols, TCP as 0 and UDP as 1.
 */
namespace ZenreVex.Common
{
    public enum NetworkProtocols {
        TCP,
        UDP
    }
}
