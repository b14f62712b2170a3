/*
 * Copies a WPF Thickness into a SerializableThickness, edge for edge, the reverse of ToThickness.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public static class ThicknessExtentions
    {
        public static SerializableThickness ToSerializableThickness(this Thickness thick)
        {
            return new SerializableThickness(thick.Left, thick.Top, thick.Right, thick.Bottom);
        }
    }
}
