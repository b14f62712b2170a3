/*
 * Wraps an element in a container: a dark-styled scroll viewer, a clipping border, a plain border,
 * or a white expander with its arrow on the left. Each container holds the element as its single
 * child or content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using MaterialBrataRo;

namespace ZenreVex.Common
{
  public static class UIElementExtensions
  {
    /// <summary>
    /// The window that holds the element, or null (the same as the extension method of Common).
    /// </summary>
    public static Window FindParentWindow(DependencyObject element) => global::Common.UIElementExtensions.FindParentWindow(element);

    /// <summary>
    /// The style is looked up by key in application resources, so FindResource throws when
    /// ScrollViewerDarkStyle is missing; the vertical scroll bar appears only when the content
    /// overflows.
    /// </summary>
    public static ScrollViewer PackedIntoDarkScrollViewer(this UIElement el, bool focusable = false)
    {
      // Focusable defaults to false, so the viewer does not take keyboard focus itself.
      return new ScrollViewer
      {
        VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        Style = (Style)Application.Current.FindResource("ScrollViewerDarkStyle"),
        Focusable = focusable,
        Content = el
      };
    }

    public static ClippingBorder PackIntoClippingBorder(this UIElement el, double cornerRadius = 3)
    {
      return new ClippingBorder
      {
        Child = el,
        CornerRadius = new CornerRadius(5),
      };
    }

    public static Border PackIntoBorder(this UIElement el, string background, double cornerRadius = 3)
    {
      return PackIntoBorder(el, background.ToBrush(), cornerRadius);
    }

    public static Border PackIntoBorder(this UIElement el, Brush background, double corderRadius = 3)
    {
      return new Border
      {
        Child = el,
        Background = background
      };
    }
	/// <summary>
	/// A null header leaves the header empty, and both the arrow and the text are white.
	/// </summary>
	public static MaterialExpander PackedIntoExpander(this UIElement el, object header = null)
	{
	  return new MaterialExpander
	  {
		Content = el,
		Header = header,
		ArrowDock = Dock.Left,
		ExpanderArrowBrush = Brushes.White,
		Foreground = Brushes.White,
	  };
	}
  }
}
