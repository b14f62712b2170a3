using System.Windows.Controls;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Interaction logic for MassCloneDialogView.xaml
	/// </summary>
	public partial class MassCloneDialogView : UserControl
	{
		public MassCloneDialogView()
		{
			// Builds the layout declared in the XAML; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
