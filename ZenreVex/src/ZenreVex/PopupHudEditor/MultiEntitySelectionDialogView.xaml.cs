/*
 * Code-behind that keeps the selection popup and its toggle buttons in step. Clicking the editable
 * text block sizes the popup text to the title editor, opens the popup and checks popupToggle.
 * Releasing the left mouse button inside the popup closes it, and each close unchecks headerToggle
 * through the Closed handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Common;
using ZenreVex.Common;
using MaterialBrataRo;

namespace ZenreVex.PopupHudEditor
{

    public partial class MultiEntitySelectionDialogView : UserControl
    {
        public MultiEntitySelectionDialogView()
        {
            InitializeComponent();

            // The preview event tunnels, so it runs before controls inside the popup handle the
            // release.
            selectionPopup.PreviewMouseLeftButtonUp += MaterialPopup_MouseLeftButtonUp;

            this.selectionPopup.Closed += MaterialPopup_Closed;

        }

        private void MaterialPopup_Closed(object sender, EventArgs args)
        {
            this.headerToggle.IsChecked = false;
        }

        private void EditableTextBlock_OnClick(object sender, RoutedEventArgs e)
        {
            this.popupText.Width = titleEditor.ActualWidth;
            this.selectionPopup.IsOpen = true;
            this.popupToggle.IsChecked = true;
        }


        private void checkButton_Checked(object sender, RoutedEventArgs e)
        {

        }

        // Handles the unchecking of the toggle button inside the popup
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing the popup also raises Closed, whose handler unchecks headerToggle again.
            headerToggle.IsChecked = false;
            this.selectionPopup.IsOpen = false;
        }

        // Closes the popup when a mouse click is released inside it
        private void MaterialPopup_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.selectionPopup.IsOpen = false;
        }

    }
}
