using System.Windows.Controls;

namespace ZenreVex.Parsers
{
	/// <summary>
	/// The menu a seat's HUD shows to switch the table's HUD profile or game type; its DataContext
	/// is a HudMenuViewModel.
	/// </summary>
	public partial class HudMenuView : UserControl
	{
		public HudMenuView()
		{
			InitializeComponent();
		}
	}
}
