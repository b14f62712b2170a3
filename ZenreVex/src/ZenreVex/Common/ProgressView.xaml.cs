/*
 * Code-behind for a progress user control; the constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ZenreVex.Common
{
    public partial class ProgressView : UserControl
    {
        #region Constructor

        public ProgressView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
