/*
 * Code-behind for a WPF user control; its constructor only loads the content defined in its XAML.
 */
using System.Windows.Controls;

namespace ZenreVex.Common
{
	public partial class SelectableMultiEntityView : UserControl
	{
		public SelectableMultiEntityView()
		{
			InitializeComponent();
		}
	}
}
