/*
 * Code-behind that only loads the control's XAML layout; this tournaments players filter view adds
 * no logic here.
 */
using System.Windows.Controls;

namespace ZenreVex.Database
{
    /// <summary>
    ///     Логика взаимодействия для PlayersTournamentsFilterView.xaml
    /// </summary>
    public partial class PlayersTournamentsFilterView : UserControl
    {
        public PlayersTournamentsFilterView()
        {
            this.InitializeComponent();
        }
    }
}
