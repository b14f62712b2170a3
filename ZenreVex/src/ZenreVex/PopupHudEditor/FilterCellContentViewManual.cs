/*
 * A centred text block that copies the data context's font options and horizontal and vertical
 * alignment one way. It reads them from whatever DataContext is set when the control finishes
 * initialising.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.PopupHudEditor
{
    public class FilterCellContentViewManual : TextBlock
    {
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            this.AlignToCenter();
            Text = "99";

            // Source is the DataContext object captured at this moment, so assigning a new
            // DataContext later does not retarget these three bindings.
            this.SetBinding(FontOptions.ValueProperty, new Binding("FontOptions.Value") { Source = DataContext, Mode = BindingMode.OneWay });

            this.SetBinding(HorizontalAlignmentProperty, new Binding("HorizontalAlignment") { Source = DataContext, Mode = BindingMode.OneWay });
            this.SetBinding(VerticalAlignmentProperty, new Binding("VerticalAlignment") { Source = DataContext, Mode = BindingMode.OneWay });
        }
    }
}
