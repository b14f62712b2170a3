/*
 * A one-way multi-value converter that turns an ItemsControl and one of its items into that item's
 * index, looked up through the control's generated item containers.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.Common {
    public class IndexOfConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            // The binding must supply the ItemsControl first and the item second. Any other first
            // value returns DoNothing, so the target keeps its current value.
            var host = values[0] as ItemsControl;
            if (host == null) {
                return Binding.DoNothing;
            }
            var item = values[1];

            // No container exists for an item that is not in the control or has not been generated
            // yet. That case also returns DoNothing instead of an index.
            var container = host.ItemContainerGenerator.ContainerFromItem(item);
            if (container == null) {
                return Binding.DoNothing;
            }

            // The index is zero-based. For example, the third item returns 2.
            return host.ItemContainerGenerator.IndexFromContainer(container);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            //Just return array of DoNothings as a result, because we don't support ConvertBack
            return targetTypes.Select(h => Binding.DoNothing).ToArray();
        }
    }
}
