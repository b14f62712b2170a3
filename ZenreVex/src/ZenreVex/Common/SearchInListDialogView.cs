/*
 * Templated dialog content that picks an item from a list and closes its hosting window from the
 * keyboard or by double-click. Once the template is applied, handlers go on both named list boxes
 * and on the control itself with handledEventsToo set, so they still run for mouse and key events
 * that inner elements already marked handled. Escape clears SelectedEntity and closes the window.
 * Enter or a double-click sets the dialog result from whether anything is selected, then closes.
 * Up and Down go to a data context that implements IKeyUpDownObserver.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using ZenreVex.Common.SearchDialog;
using ZenreVex.PopupHudEditor;

namespace ZenreVex.Common
{
    public class SearchInListDialogView : Control
    {
        public static readonly DependencyProperty SelectedEntityProperty =
            DependencyProperty.Register("SelectedEntity", typeof(object),
                typeof(SearchInListDialogView),
                new PropertyMetadata(null));

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), 
                typeof(SearchInListDialogView),
                new PropertyMetadata(null));

        /// <summary>
        /// These are looked up on each access, and OnApplyTemplate uses them directly, so the
        /// template must contain both parts.
        /// </summary>
        private ListBox PART_ListBox => GetTemplateChild("PART_ListBox") as ListBox;
        private ListBox PART_SearchResults => GetTemplateChild("PART_SearchResults") as ListBox;

        public object SelectedEntity
        {
            get { return GetValue(SelectedEntityProperty); }
            set { SetValue(SelectedEntityProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            PART_ListBox.AddHandler(MouseLeftButtonDownEvent,
                new RoutedEventHandler((s, e) => ListBoxClicked(s, e)), true);

            PART_SearchResults.AddHandler(MouseLeftButtonDownEvent,
               new RoutedEventHandler((s, e) => ListBoxClicked(s, e)), true);

            AddHandler(KeyDownEvent, new RoutedEventHandler((s, e) => KeyPressed(s, e)), true);
        }

        private void KeyPressed(object sender, RoutedEventArgs e)
        {
            var eventArgs = e as KeyEventArgs;

            // SelectedEntity is cleared before closing, so a caller reading it afterwards sees
            // null.
            if (eventArgs.Key == Key.Escape)
            {
                SelectedEntity = null;
                Close();
                return;
            }

            if (eventArgs.Key == Key.Enter ||
                eventArgs.Key == Key.Return)
            {
                // The result is true only when something is selected; with nothing selected, Enter
                // still closes the window with a false result.
                DialogService.SetDialogResult(this.FindParentWindow(), SelectedEntity != null);
                Close();
                return;
            }

            //handle UP/DOWn keypress in ListBox where focus isn't set yet
            if (eventArgs.Key == Key.Down && DataContext is IKeyUpDownObserver)
            {
                ((IKeyUpDownObserver)DataContext).OnKeyArrowDownDown();
                return;
            }

            if (eventArgs.Key == Key.Up && DataContext is IKeyUpDownObserver)
            {
                ((IKeyUpDownObserver)DataContext).OnKeyArrowUpDown();
                return;
            }
        }

        private void ListBoxClicked(object sender, RoutedEventArgs e)
        {
            // Only a double-click confirms; a single click is left to the ListBox to change the
            // selection.
            if ((e as MouseButtonEventArgs).ClickCount == 2)
            {
                DialogService.SetDialogResult(this.FindParentWindow(), SelectedEntity != null);
                Close();
            }
        }

        private void Close()
        {
            // If no parent window is found, nothing happens.
            this.FindParentWindow()?.Close();
        }
    }
}
