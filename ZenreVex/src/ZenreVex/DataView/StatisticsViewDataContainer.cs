/*
 * Renders a statistics popup from two dependency properties, Data and Context, both routed to one
 * change handler. Building waits until the control is loaded, then needs both values and a popup
 * profile on the context before it hands the pieces to ManualTreeHelper.
 */
using System.Windows;
using System.Windows.Controls;
using Placeholders;
using Hud.Stats;

namespace ZenreVex.DataView
{
    public class StatisticsViewDataContainer : ContentControl
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(StatisticsViewData), typeof(StatisticsViewDataContainer),
                new PropertyMetadata(null, OnDataPropertyChanged));

        public static readonly DependencyProperty ContextProperty =
            DependencyProperty.Register("Context", typeof(ViewState), typeof(StatisticsViewDataContainer),
                new PropertyMetadata(null, OnDataPropertyChanged));

        public StatisticsViewData Data
        {
            get { return (StatisticsViewData) GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public ViewState Context
        {
            get { return (ViewState) GetValue(ContextProperty); }
            set { SetValue(ContextProperty, value); }
        }

        private static void OnDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StatisticsViewDataContainer) d).OnDataChaged(e);
        }

        public void OnDataChaged(DependencyPropertyChangedEventArgs e)
        {
            // A change before loading is deferred: a Loaded handler does the build later instead
            // of working on an unloaded control.
            if (!IsLoaded)
            {
                Loaded += new RoutedEventHandler(OnLoaded);
                return;
            }
            BuildVisualTree();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribe first so later Loaded events, such as re-adding the control to a tree,
            // don't rebuild again.
            Loaded -= new RoutedEventHandler(OnLoaded);
            BuildVisualTree();
        }

        private void BuildVisualTree()
        {
            // Either property may arrive first; nothing is built until both are set, and the old
            // content stays meanwhile.
            if (Data == null || Context == null)
                return;
            if (Context.PopupProfile == null)
            {
                // Without a profile there is nothing to lay out, so a plain text notice becomes
                // the content.
                Content = new TextBlock
                {
                    Text = "No Popup Profile"
                };
                return;
            }
            StatisticsPopupViewLogical buildable =
                new StatisticsPopupViewLogical(Data, Context, Context.PopupProfile);
            Content = ManualTreeHelper.BuildVisualTree(null, buildable, null);
        }
    }
}
