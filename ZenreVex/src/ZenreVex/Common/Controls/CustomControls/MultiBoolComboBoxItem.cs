/*
 * Combo box item whose IsSelected is kept in step with a bool dependency property that binds
 * two-way by default. A bound flag selects or unselects the item, and a user's selection writes
 * back to the flag. A static isChanging flag stops the item's own Selected and Unselected handlers
 * from writing Property back while the change callback is syncing IsSelected.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common.Controls.CustomControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class MultiBoolComboBoxItem : ComboBoxItem
    {
        public static readonly DependencyProperty PropertyProperty =
            DependencyProperty.Register("Property", typeof(bool), typeof(MultiBoolComboBoxItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnPropertyChangedCallback), null);

        /// <summary>
        /// Static, so one flag is shared by every item rather than kept per instance.
        /// </summary>
        private static bool isChanging = false;

        public bool Property
        {
            get => (bool)this.GetValue(PropertyProperty);
            set => this.SetValue(PropertyProperty, value);
        }

        private static void OnPropertyChangedCallback(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            isChanging = true;
            var item = (MultiBoolComboBoxItem) d;
            // Before initialization IsSelected is left alone, and OnInitialized copies Property
            // over instead.
            if (item.IsInitialized)
            {
                if (item.IsSelected != (bool) item.GetValue(PropertyProperty))
                {
                    item.IsSelected = (bool) item.GetValue(PropertyProperty);
                }
            }
            isChanging = false;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            this.IsSelected = this.Property;
            // Subscribed after the initial copy so that the copy does not write back into
            // Property.
            this.Selected += this.OnSelected;
            this.Unselected += this.OnUnselected;
        }

        private void OnSelected(object sender, RoutedEventArgs e)
        {
            if (!isChanging)
            {
                this.Property = true;
            }
        }

        private void OnUnselected(object sender, RoutedEventArgs e)
        {
            if (!isChanging)
            {
                this.Property = false;
            }
        }

    }
}
