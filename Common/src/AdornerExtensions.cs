/*
 * Wraps WPF adorner-layer access for an element, so callers can add, find and remove adorners
 * without handling the layer themselves. Each method first asks AdornerLayer.GetAdornerLayer for
 * the element's layer. It does nothing, or returns null, when the element has no layer or no
 * adorners. Matching is by exact runtime type, so an adorner of a derived class does not match its
 * base type.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace Common
{
    public static class AdornerExtensions
    {
        public static void RemoveAdornersByType(this UIElement el, Type adornerType)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(el);
            if (layer == null)
                return;

            Adorner[] adorners = layer.GetAdorners(el);
            if (adorners == null)
                return;

            // Comparing GetType() exactly means only adorners whose class is adornerType itself
            // are removed, not subclasses of it.
            foreach (Adorner a in adorners.Where(a => a.GetType() == adornerType))
                layer.Remove(a);
        }

        public static void AddAdorner(this UIElement el, Adorner adorner)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(el);
            if (layer == null)
                return;

            layer.Add(adorner);
        }

        public static T GetAdorner<T>(this UIElement el) where T : Adorner
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(el);
            if (layer == null)
                return null;

            Adorner[] adorners = layer.GetAdorners(el);
            if (adorners == null)
                return null;

            // Returns the first adorner of exactly type T, or null when none matches, because
            // casting a null reference to T succeeds.
            Adorner adorner = adorners.FirstOrDefault(x => x.GetType() == typeof(T));
            return (T)adorner;
        }

        public static System.Collections.Generic.IEnumerable<T> GetAdorners<T>(this UIElement el) where T : Adorner
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(el);
            if (layer == null)
                return null;

            Adorner[] adorners = layer.GetAdorners(el);
            if (adorners == null)
                return null;

            // When the element has a layer but no adorner matches, the result is an empty list.
            // When there is no layer or no adorners at all, the result is null, so callers must
            // handle both.
            return adorners.Where(x => x.GetType() == typeof(T)).Select(x => (T)x).ToList();
        }
    }
}
