/*
 * WPF user-control code-behind that builds its XAML-defined layout on construction and declares a
 * handler for binding source-update events that does nothing.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.PopupHudEditor
{
	/// <summary>
	/// Interaction logic for OverwriteFiltersDialogView.xaml
	/// </summary>
	public partial class OverwriteFiltersDialogView : UserControl
	{
		public OverwriteFiltersDialogView()
		{
			InitializeComponent();
		}

		private void Source_SourceUpdated(object sender, DataTransferEventArgs e)
		{
		}
	}
}
