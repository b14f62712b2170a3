using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Interaction logic for HandDetailsView.xaml
	/// </summary>
	public partial class HandDetailsView : UserControl
	{
		public HandDetailsView()
		{
			// Loads the empty markup layout; the view has no content yet.
			this.InitializeComponent();
		}
	}
}
