/*
 * Code-behind for a WPF window; its constructor only loads the content defined in its XAML.
 */
using System.Windows;

namespace ZenreVex.Common
{
	public partial class SearchMultiEntityDialogWindow : Window
	{
		public SearchMultiEntityDialogWindow()
		{
			InitializeComponent();
		}
	}
}
