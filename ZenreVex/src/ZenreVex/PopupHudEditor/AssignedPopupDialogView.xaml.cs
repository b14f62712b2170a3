using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Interaction logic for AssignedPopupDialogView.xaml
	/// </summary>
	public partial class AssignedPopupDialogView : UserControl
	{
		public AssignedPopupDialogView()
		{
			// Loads the XAML layout; named elements stay null before this call.
			InitializeComponent();
		}
	}
}
