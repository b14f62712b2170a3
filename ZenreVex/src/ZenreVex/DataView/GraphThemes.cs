/*
 * Two graph colour themes, Dark as 0 and Light as 1.
 */
namespace ZenreVex.DataView
{
    public enum GraphThemes
    {
        Dark,
        Light
    }
}
