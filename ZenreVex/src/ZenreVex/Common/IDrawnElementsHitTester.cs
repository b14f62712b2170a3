/*
 * Maps a point to the drawn element found at it, returned as an untyped object.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public interface IDrawnElementsHitTester
    {
        object GetHitedDrawnElement(Point point);
    }
}
