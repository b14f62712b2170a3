/*
 * Menu item that adds an untyped HeaderContent dependency property, default null, which templates
 * and bindings can set and read.
 */
using System.Windows;
using System.Windows.Controls;

namespace MaterialBrataRo.Controls;

public class HeaderedTopLevelMenuItem : MenuItem
{
	public static readonly DependencyProperty HeaderContentProperty = DependencyProperty.Register(nameof(HeaderContent),
		typeof(object), typeof(HeaderedTopLevelMenuItem), new PropertyMetadata(null));

	public object HeaderContent
	{
		get => GetValue(HeaderContentProperty);
		set => SetValue(HeaderContentProperty, value);
	}
}
