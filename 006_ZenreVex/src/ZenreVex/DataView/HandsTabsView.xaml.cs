using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView {
	public partial class HandsTabsView {
		/// <summary>
		/// Partial class; the XAML file supplies the UserControl base class.
		/// </summary>
		public HandsTabsView() {
			// Loads the XAML layout; named elements are null before this call.
			InitializeComponent();
		}
	}
}
