using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
	/// <summary>
	/// Interaction logic for GroupsTabView.xaml
	/// </summary>
	public partial class GroupsTabView : UserControl
	{
		public GroupsTabView()
		{
			// InitializeComponent loads the markup, which creates AvailableGroupsView; named
			// elements stay null until it runs.
			this.InitializeComponent();
		}
	}
}
