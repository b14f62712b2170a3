/*
 * WPF user control whose visible content is defined entirely in its XAML markup.
 */
using System.Windows.Controls;

namespace ZenreVex.Common
{
	public partial class BaseStatsRangeView : UserControl
	{
		public BaseStatsRangeView()
		{
			// Loads the XAML-defined content; without this call the control renders empty.
			InitializeComponent();
		}
	}

}
