/*
 * WPF view whose constructor only loads its XAML markup, with no further code-behind logic.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for EditorFontDialogView.xaml
    /// </summary>
    public partial class EditorFontDialogView
    {
        #region CONSTRUCTOR

        public EditorFontDialogView()
        {
            // Runs first in the constructor so the controls declared in the XAML exist before the
            // view is used.
            InitializeComponent();
        }

        #endregion
    }
}
