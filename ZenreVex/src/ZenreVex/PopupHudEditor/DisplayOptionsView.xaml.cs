/*
 * WPF view whose content and behavior come entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Interaction logic for DisplayOptionsView.xaml
    /// </summary>
    public partial class DisplayOptionsView
    {
        #region CONSTRUCTOR
        public DisplayOptionsView()
        {
            // Builds the controls declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
        #endregion
    }
}
