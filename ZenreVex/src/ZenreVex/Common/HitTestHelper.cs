/*
 * Finds what the mouse is directly over, optionally resolved to the nearest UIElement.
 */
using System.Windows;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
	public class HitTestHelper
	{
		public static DependencyObject GetDependencyObjectUnderMouse()
		{
			return (DependencyObject)Mouse.DirectlyOver;
		}

		public static UIElement GetElementUnderMouse()
		{
			return FindParentUiElement(Mouse.DirectlyOver);
		}

		/// <summary>
		/// Content elements such as a Run are followed up through Parent until a UIElement appears;
		/// null or any other type yields null.
		/// </summary>
		public static UIElement FindParentUiElement(object element)
		{
			if (element is UIElement)
				return (UIElement)element;
			else if (element is FrameworkContentElement)
				return FindParentUiElement(element.Cast<FrameworkContentElement>().Parent);
			return null;
		}
	}
}
