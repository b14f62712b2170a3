using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// The list of filter groups of an AvailableFilterGroupsViewModel (its DataContext).
	/// </summary>
	public partial class AvailableFilterGroupsView : UserControl
	{
		public AvailableFilterGroupsView()
		{
			this.InitializeComponent();
		}
	}
}
