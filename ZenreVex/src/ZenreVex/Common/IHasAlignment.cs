/*
 * Exposes both a settable vertical and a settable horizontal WPF alignment for an item.
 */
using System.Windows;

namespace ZenreVex.Common
{
    public interface IHasAlignment
    {
        VerticalAlignment VerticalAlignment { get; set; }
        HorizontalAlignment HorizontalAlignment { get; set; }
    }
}
