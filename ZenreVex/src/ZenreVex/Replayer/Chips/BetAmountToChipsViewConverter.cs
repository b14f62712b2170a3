/*
 * Multi-value WPF binding converter that carries two limits, chips per heap (default 15) and
 * number of heaps (default 3). Both can be set as plain properties from XAML. It takes several
 * bound values at once rather than a single one.
 */
using System;
using System.Windows.Data;
using ZenreVex.Replayer.Chips;

namespace ZenreVex.Replayer.Chips
{
    public class BetAmountToChipsViewConverter : IMultiValueConverter
    {
        private int _maxChipCount = 15;
        private int _maxHeapCount = 3;
        public int MaxChipCount
        {
            get { return _maxChipCount; }
            set { _maxChipCount = value; }
        }
        public int MaxHeapCount
        {
            get { return _maxHeapCount; }
            set { _maxHeapCount = value; }
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
