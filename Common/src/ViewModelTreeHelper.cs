using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Common
{
    /// <summary>
    /// Walks a tree of objects linked by IHasParent.Parent: up through the parents, and down through
    /// the public properties (single values or collections) whose items name the object as parent.
    /// </summary>
    public static class ViewModelTreeHelper
    {
        /// <summary>Nearest parent of type T, or null.</summary>
        public static T FindParent<T>(this IHasParent item) where T : class
        {
            return item.GetAllParents().OfType<T>().FirstOrDefault();
        }

        /// <summary>Outermost parent of type T, or null.</summary>
        public static T FindRootParent<T>(this IHasParent item) where T : class
        {
            return item.GetAllParents().OfType<T>().LastOrDefault();
        }

        /// <summary>Parents from the nearest to the root.</summary>
        public static IEnumerable<object> GetAllParents(this IHasParent item)
        {
            var visited = new HashSet<object>();
            var parent = item?.Parent;
            while (parent != null && visited.Add(parent))
            {
                yield return parent;
                parent = (parent as IHasParent)?.Parent;
            }
        }

        /// <summary>All descendants, depth first.</summary>
        public static IEnumerable<object> GetAllChildren(this IHasParent item)
        {
            foreach (var child in GetChildren(item))
            {
                yield return child;
                if (child is IHasParent childWithParent)
                    foreach (var grandChild in childWithParent.GetAllChildren())
                        yield return grandChild;
            }
        }

        private static IEnumerable<object> GetChildren(object item)
        {
            if (item is IParent parent)
                return parent.GetChildren();

            var children = new List<object>();
            foreach (var property in item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length != 0 || property.Name == nameof(IHasParent.Parent))
                    continue;

                object value;
                try { value = property.GetValue(item); }
                catch (TargetInvocationException) { continue; }

                if (value is IHasParent single)
                {
                    if (ReferenceEquals(single.Parent, item) && !children.Contains(single))
                        children.Add(single);
                }
                else if (value is IEnumerable collection && !(value is string))
                {
                    foreach (var element in collection.OfType<IHasParent>())
                        if (ReferenceEquals(element.Parent, item) && !children.Contains(element))
                            children.Add(element);
                }
            }
            return children;
        }
    }
}
