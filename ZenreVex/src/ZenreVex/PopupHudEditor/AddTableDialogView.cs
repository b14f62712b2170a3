/*
 * WPF user control whose only code-behind step loads its XAML layout.
 */
#pragma warning disable CS1591

namespace ZenreVex.PopupHudEditor
{
	public partial class AddTableDialogView : System.Windows.Controls.UserControl
	{
		public AddTableDialogView()
		{
			// Builds the XAML-declared content; named elements exist only after this call.
			this.InitializeComponent();
		}
	}
}
