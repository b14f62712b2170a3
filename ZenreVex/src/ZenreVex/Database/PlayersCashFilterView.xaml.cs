/*
 * Code-behind that only loads the control's XAML layout; this cash players filter view adds no
 * logic.
 */
using System.Windows.Controls;

namespace ZenreVex.Database
{
    /// <summary>
    ///     Логика взаимодействия для PlayersCashFilterView.xaml
    /// </summary>
    public partial class PlayersCashFilterView : UserControl
    {
        public PlayersCashFilterView()
        {
            this.InitializeComponent();
        }
    }
}
