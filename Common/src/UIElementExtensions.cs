using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Common
{
    public static class UIElementExtensions
    {
        /// <summary>The visual (or, outside a visual tree, logical) parent.</summary>
        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                var parent = VisualTreeHelper.GetParent(element);
                if (parent != null)
                    return parent;
            }
            return LogicalTreeHelper.GetParent(element);
        }

        /// <summary>The nearest parent of type T, or null.</summary>
        public static T FindParent<T>(this DependencyObject element) where T : DependencyObject
        {
            return (T)element.FindParent(p => p is T);
        }

        /// <summary>The nearest parent of type T in the logical tree, or null.</summary>
        public static T FindParentLogical<T>(this DependencyObject element) where T : DependencyObject
        {
            for (var parent = element == null ? null : LogicalTreeHelper.GetParent(element); parent != null; parent = LogicalTreeHelper.GetParent(parent))
            {
                if (parent is T found)
                    return found;
            }
            return null;
        }

        /// <summary>The nearest parent matching the condition, or null.</summary>
        public static DependencyObject FindParent(this DependencyObject element, Func<DependencyObject, bool> condition)
        {
            var parent = element == null ? null : GetParent(element);
            while (parent != null && !condition(parent))
                parent = GetParent(parent);
            return parent;
        }

        /// <summary>The parents, nearest first, whose DataContext is a T.</summary>
        public static IEnumerable<UIElement> FindParentsWithDataContext<T>(this DependencyObject element)
        {
            for (var parent = GetParent(element); parent != null; parent = GetParent(parent))
            {
                if (parent is FrameworkElement fe && fe.DataContext is T)
                    yield return fe;
            }
        }

        /// <summary>The window that holds the element, or null.</summary>
        public static Window FindParentWindow(this DependencyObject element)
        {
            return element as Window ?? Window.GetWindow(element);
        }

        /// <summary>Runs the action when the left button is pressed and released on the element.</summary>
        public static T OnMouseLeftClick<T>(this T element, Action<MouseButtonEventArgs> action) where T : UIElement
        {
            var pressed = false;
            element.MouseLeftButtonDown += (s, e) => pressed = true;
            element.MouseLeave += (s, e) => pressed = false;
            element.MouseLeftButtonUp += (s, e) =>
            {
                if (pressed)
                {
                    pressed = false;
                    action(e);
                }
            };
            return element;
        }

        /// <summary>Runs the action when the right button is pressed and released on the element.</summary>
        public static T OnMouseRightClick<T>(this T element, Action<MouseButtonEventArgs> action) where T : UIElement
        {
            var pressed = false;
            element.MouseRightButtonDown += (s, e) => pressed = true;
            element.MouseLeave += (s, e) => pressed = false;
            element.MouseRightButtonUp += (s, e) =>
            {
                if (pressed)
                {
                    pressed = false;
                    action(e);
                }
            };
            return element;
        }

        /// <summary>The DataContext of the nearest parent whose DataContext is a T, or default(T).</summary>
        public static T FindParentsDataContext<T>(this UIElement element)
        {
            var parent = element.FindParentWithDataContext<T>();
            return parent == null ? default(T) : (T)parent.DataContext;
        }

        /// <summary>The distinct DataContexts of type T of all parents, nearest first.</summary>
        public static List<T> FindAllParentsDataContexts<T>(this FrameworkElement element)
        {
            var result = new List<T>();
            foreach (FrameworkElement parent in element.FindParentsWithDataContext<T>())
            {
                var context = (T)parent.DataContext;
                if (!result.Contains(context))
                    result.Add(context);
            }
            return result;
        }

        /// <summary>The nearest parent whose DataContext is a T, or null.</summary>
        public static FrameworkElement FindParentWithDataContext<T>(this DependencyObject element)
        {
            return (FrameworkElement)element.FindParent(p => p is FrameworkElement fe && fe.DataContext is T);
        }

        /// <summary>True when the element lies (at any depth) inside the ancestor.</summary>
        public static bool IsDescendantOf(this DependencyObject element, DependencyObject ancestor)
        {
            return element.FindParent(p => p == ancestor) != null;
        }
    }
}
