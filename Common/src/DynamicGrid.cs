/*
 * A Grid whose ColumnCount and RowCount dependency properties add or remove column and row
 * definitions until their number matches. Each change handler subtracts the current definition
 * count from the new value. A positive difference appends that many Auto-sized definitions, and a
 * negative one removes that many from index 0, so the first columns or rows are dropped, not the
 * last.
 */
using System;
using System.Windows;

namespace Common {
  using System.Windows.Controls;

  public class DynamicGrid : Grid {
    static public readonly DependencyProperty ColumnCountProperty = DependencyProperty.Register("ColumnCount", typeof(int),
        typeof(DynamicGrid), new FrameworkPropertyMetadata(0, OnColumnCountPropertyChanged));

    static public readonly DependencyProperty RowCountProperty =
        DependencyProperty.Register("RowCount", typeof(int), typeof(DynamicGrid),
            new UIPropertyMetadata(0, OnRowCountPropertyChanged));

    public int ColumnCount {
      get => (int)GetValue(ColumnCountProperty);
      set => SetValue(ColumnCountProperty, value);
    }

    public int RowCount {
      get => (int)GetValue(RowCountProperty);
      set => SetValue(RowCountProperty, value);
    }

    protected static void OnColumnCountPropertyChanged(DependencyObject source,
                                                       DependencyPropertyChangedEventArgs e) {
      var grid = source as Grid;
      // Example: with 3 columns, NewValue 5 gives count 2 and appends two Auto columns, while
      // NewValue 1 gives -2 and removes columns 0 and 1; definitions declared in XAML count as
      // well.
      var count = (int)e.NewValue - grid.ColumnDefinitions.Count;
      if (count > 0) {
        for (var i = 0; i < count; i++) {
          var column = new ColumnDefinition();
          column.Width = GridLength.Auto;
          grid.ColumnDefinitions.Add(column);
        }
      }
      else {
        for (var i = 0; i < Math.Abs(count); i++) {
          grid.ColumnDefinitions.RemoveAt(0);
        }
      }
    }

    protected static void OnRowCountPropertyChanged(DependencyObject source,
                                                    DependencyPropertyChangedEventArgs e) {
      var grid = source as Grid;
      var count = (int)e.NewValue - grid.RowDefinitions.Count;
      if (count > 0) {
        for (var i = 0; i < count; i++) {
          var row = new RowDefinition();
          row.Height = GridLength.Auto;
          grid.RowDefinitions.Add(row);
        }
      }
      else {
        for (var i = 0; i < Math.Abs(count); i++) {
          grid.RowDefinitions.RemoveAt(0);
        }
      }
    }

    public void OnColumnsCountsChanged() {
    }
  }
}
