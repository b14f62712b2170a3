/*
 * Where a hand came from, numbered 0 to 2.
 */
namespace ZenreVex.Hud
{
    public enum HandSources
    {
        AutoImport,
        Dynamic,
        Replayer
    }
}
