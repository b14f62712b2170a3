/*
 * Combo box of MultiBoolComboBoxItem entries that puts a DoesntMatter entry at the top once it is
 * initialized.
 */
using ZenreVex.Properties;

namespace ZenreVex.Common.Controls.CustomControls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;
    using ZenreVex.Properties;

    public class MultiBoolComboBox : ComboBox
    {
        private MultiBoolComboBoxItem anyUnselectedItem;

        private IEnumerable<MultiBoolComboBoxItem> TypedItems => this.Items.Cast<MultiBoolComboBoxItem>();

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            // The new entry starts selected only when no existing item has Property set, so an
            // empty list also selects it. The cast throws if any item is not a
            // MultiBoolComboBoxItem.
            this.Items.Insert(0, this.anyUnselectedItem = new MultiBoolComboBoxItem() { Content = Properties.Common.DoesntMatter, IsSelected = this.Items.Cast<MultiBoolComboBoxItem>().All(i => !i.Property) });
        }
    }
}
