using System.Windows.Controls;

namespace ZenreVex.Replayer
{
	/// <summary>
	/// Interaction logic for HandHistoryDialogView.xaml
	/// </summary>
	public partial class HandHistoryDialogView : UserControl
	{
		/// <summary>
		/// InitializeComponent must run in the constructor, or the markup-defined layout never
		/// loads.
		/// </summary>
		public HandHistoryDialogView()
		{
			this.InitializeComponent();
		}
	}
}
