/*
 * Holds a box that compares its object by reference, and a cache that parses brush strings into
 * frozen WPF brushes. Default and FilterGroupsBrushes are two separate shared cache instances.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Common
{
    public class NullableContainer : IEquatable<NullableContainer>
    {
        public readonly object Value;
        public bool IsNull => Value == null;

        public NullableContainer(object value)
        {
            Value = value;
        }

        public bool Equals(NullableContainer other)
        {
            // == on object compares references, so two separately boxed equal numbers are not
            // equal.
            return Value == other.Value;
        }

        public override string ToString()
        {
            return Value?.ToString();
        }
    }

    public class BrushCache
    {
        public static BrushCache Default = new BrushCache();
        public static BrushCache FilterGroupsBrushes = new BrushCache();

        private readonly Dictionary<string, Brush> Brushes = new Dictionary<string, Brush>();

        public Brush GetBrush(string brushString)
        {
            if (string.IsNullOrEmpty(brushString))
                return null;

            if (Brushes.TryGetValue(brushString, out var brush))
                return brush;

            // Parses any string BrushConverter accepts, such as "#FF0000" or "Red". Each key is
            // converted only once, and later calls return the cached brush. Freezing makes the
            // brush read-only so it can be shared.
            Brush newBrush = ((Brush) new BrushConverter().ConvertFromString(brushString));
            if (newBrush != null)
            {
                Brushes.Add(brushString, newBrush);
                newBrush.Freeze();
            }

            return newBrush;
        }
    }
}
