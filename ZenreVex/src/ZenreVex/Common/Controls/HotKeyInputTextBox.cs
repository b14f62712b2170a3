/*
 * Text box that forwards key presses to a HotKeyInputViewModel taken from its DataContext. It
 * marks every key event handled, so typed keys never reach the text itself.
 */
using System.Windows.Controls;
using ZenreVex.Common.Controls.CustomControls.HotKeyInput;
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Common.Controls
{
    using System.Windows.Controls;
    using System.Windows.Input;
    using ZenreVex.Common.Controls.CustomControls.HotKeyInput;
    using global::Common;

    /// <summary>
    /// Lets the user select any key combination. Anything he enters will print itself in the text box.
    /// </summary>
    public class HotKeyInputTextBox : TextBox
    {
        #region Methods

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // HandleAllKeysUp is called only once no modifier key is still held.
            if (ModifierKeys.None == Keyboard.Modifiers)
            {
                this.ViewModel?.HandleAllKeysUp();
            }

            e.Handled = true;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // When HasAlt is true the key is taken from SystemKey, because WPF reports keys
            // pressed with Alt as Key.System in e.Key.
            this.ViewModel?.HandleKeyDown(Keyboard.Modifiers, Keyboard.Modifiers.HasAlt() ? e.SystemKey : e.Key);
            e.Handled = true;
        }

        private HotKeyInputViewModel ViewModel => this.DataContext as HotKeyInputViewModel;

        #endregion
    }
}
