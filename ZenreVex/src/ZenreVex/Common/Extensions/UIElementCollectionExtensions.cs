using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common.Extensions
{
    public static class UIElementCollectionExtensions
    {
        /// <summary>The first child that is a FrameworkElement matching the condition, or null.</summary>
        public static FrameworkElement FirstFrameworkElementOrDefault(this UIElementCollection collection, Func<FrameworkElement, bool> condition)
        {
            return collection.OfType<FrameworkElement>().FirstOrDefault(condition);
        }
    }
}
