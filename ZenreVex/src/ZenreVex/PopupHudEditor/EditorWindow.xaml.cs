/*
 * Code-behind for the popup/HUD editor window. It sizes the properties and filters side panels
 * from the shared editor config, routes keyboard shortcuts to commands on the EditorViewModel in
 * its DataContext, and resizes the panels during splitter drags. Widths change live while dragging
 * and are written to the config and saved when a drag completes.
 */
using MaterialBrataRo;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    public partial class EditorWindow : MaterialWindow
    {
        private const double MinFiltersTreeWidth = 325;
        private const double MinPropertiesPanelWidth = 325;

        public EditorWindow()
        {
            InitializeComponent();

            // The saved width becomes the starting max width, never below 325. A saved 0 (never
            // dragged) gives 325, and a saved 480 gives 480.
            propertiesPanel.MaxWidth = ConfigPopupHudEditor.Instance.PropertiesPanelWidth > MinPropertiesPanelWidth ? ConfigPopupHudEditor.Instance.PropertiesPanelWidth : MinPropertiesPanelWidth;
            filtersPanel.MaxWidth = ConfigPopupHudEditor.Instance.FiltersTreeWidth > MinFiltersTreeWidth ? ConfigPopupHudEditor.Instance.FiltersTreeWidth : MinFiltersTreeWidth;

            // Forces a collection once the editor closes, since the window can hold large view
            // models.
            // The editor remembers which side panels were collapsed when its window closes.
            Closing += (sender, args) => (DataContext as global::Common.IParentWindowClosingObserver)?.OnParentWindowClosing();
            Closed += (sender, args) => global::Common.GCHelper.CollectAndLog();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void KeyDownEvent(object sender, RoutedEventArgs e)
        {
            // Plain text boxes keep their own undo and clipboard keys. Only text boxes bound to a
            // TextCellContentViewModel fall through to the editor shortcuts.
            if(e.OriginalSource is TextBox && !((e.OriginalSource as FrameworkElement).DataContext is TextCellContentViewModel))
            {
                return;
            }

            var vm = DataContext as EditorViewModel;

            var args = e as System.Windows.Input.KeyEventArgs;
            var key = args.Key;
            // Modifiers must equal Control exactly, so Ctrl+Shift+Z does not trigger undo.
            if (System.Windows.Input.Keyboard.Modifiers is System.Windows.Input.ModifierKeys.Control && key is System.Windows.Input.Key.Z) // Undo
            {
                if (vm.UndoCommand.CanExecute(null))
                {
                    vm.UndoCommand.Execute(null);
                }
            }
            else if (System.Windows.Input.Keyboard.Modifiers is System.Windows.Input.ModifierKeys.Control && key is System.Windows.Input.Key.Y) //Redo
            {
                if (vm.RedoCommand.CanExecute(null))
                {
                    vm.RedoCommand.Execute(null);
                }
            }

            // Clipboard and clear keys act only when the selected popup's current stat page has a
            // focused stats table, and each command runs only if CanExecute allows.
            if (vm.SelectedPopup?.SelectedStatPage?.FocusedStatsTable != null)
            {
                if(System.Windows.Input.Keyboard.Modifiers is System.Windows.Input.ModifierKeys.Control && args.Key is System.Windows.Input.Key.C)
                {
                    if(vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.CopyCommand.CanExecute(null))
                    {
                        vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.CopyCommand.Execute(null);
                    }
                }
                else if (System.Windows.Input.Keyboard.Modifiers is System.Windows.Input.ModifierKeys.Control && args.Key is System.Windows.Input.Key.X)
                {
                    if (vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.CutCommand.CanExecute(null))
                    {
                        vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.CutCommand.Execute(null);
                    }
                }
                else if(System.Windows.Input.Keyboard.Modifiers is System.Windows.Input.ModifierKeys.Control && args.Key is System.Windows.Input.Key.V)
                {
                    if(vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.PasteCommand.CanExecute(null))
                    {
                        vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.PasteCommand.Execute(null);
                    }
                }
                else if(args.Key == System.Windows.Input.Key.Delete)
                {
                    if(vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.ClearCommand.CanExecute(null))
                    {
                        vm.SelectedPopup.SelectedStatPage.FocusedStatsTable.ClearCommand.Execute(null);
                    }
                }
            }

            // This runs whether or not the table branch above handled Delete, so one press can
            // both clear the focused table and delete selected items. It targets RootPopup's page
            // and does not check CanExecute.
            if (args.Key == System.Windows.Input.Key.Delete)
            {
                vm.RootPopup?.SelectedStatPage?.DeleleSelectedItemsCommand.Execute(null);
            }
        }

        private void PreviewHandHistoryButton_Click(object sender, RoutedEventArgs e)
        {
            PreviewHandHistoryPopup.IsOpen = true;
        }

        private void PropertiesPanelSplitterThumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // The change is subtracted, so dragging left (negative change) grows the panel: a
            // MaxWidth of 400 with a change of -50 gives 450.
            propertiesPanel.MaxWidth = Math.Max(325, propertiesPanel.MaxWidth - e.HorizontalChange);
            // A NaN Width means auto sizing, and then only MaxWidth moves. Otherwise Width follows
            // the drag, clamped between 325 and the new MaxWidth; in the example, a width of 380
            // becomes 430.
            if (!double.IsNaN(propertiesPanel.Width))
            {
                propertiesPanel.Width = Math.Max(325, Math.Min(propertiesPanel.MaxWidth, propertiesPanel.Width - e.HorizontalChange));
            }
        }

        private void FiltersTreePanelSplitterThumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // This mirrors the properties handler, but the change is added, so dragging right
            // widens the filters panel.
            filtersPanel.MaxWidth = Math.Max(325, filtersPanel.MaxWidth + e.HorizontalChange);
            if (!double.IsNaN(filtersPanel.Width))
            {
                filtersPanel.Width = Math.Max(325, Math.Min(filtersPanel.MaxWidth, filtersPanel.Width + e.HorizontalChange));
            }
        }

        private void PropertiesPanelSplitterThumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Width is stored, not MaxWidth. If Width is still NaN, the saved NaN fails the
            // greater-than-325 test on the next open, and the panel restarts at 325.
            ConfigPopupHudEditor.Instance.PropertiesPanelWidth = propertiesPanel.Width;
            ConfigPopupHudEditor.Instance.Save();
        }

        private void FiltersTreePanelSplitterThumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // The same rule applies as for the properties panel. Save writes the whole shared
            // config, including other fields changed since load.
            ConfigPopupHudEditor.Instance.FiltersTreeWidth = filtersPanel.Width;
            ConfigPopupHudEditor.Instance.Save();
        }

    }
}
