/*
 * Android emulators, numbered 0 to 2.
 */
namespace ZenreVex.Integration
{
    public enum AndroidEmulators
    {
        Nox,
        Momo,
        Memu,
    }
}
