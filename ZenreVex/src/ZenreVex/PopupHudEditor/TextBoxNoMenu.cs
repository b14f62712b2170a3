using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// The text box a text cell is edited in: it shows no context menu, so a right click stays
    /// with the cell.
    /// </summary>
    public class TextBoxNoMenu : TextBox
    {
        public TextBoxNoMenu()
        {
            ContextMenu = null;
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            e.Handled = true;
        }
    }
}
