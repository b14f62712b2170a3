using System.Windows.Controls;

namespace ZenreVex.Replayer
{
	/// <summary>
	/// Логика взаимодействия для ReplayerNavigationView.xaml
	/// </summary>
	public partial class ReplayerNavigationView : UserControl
	{
		public ReplayerNavigationView()
		{
			// Loads the XAML markup; named elements stay null until then.
			InitializeComponent();
		}
	}
}
