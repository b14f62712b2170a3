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

		/// <summary>
		/// Scrolling near the end of a tab's list loads its next hands.
		/// </summary>
		private void OnHandsScrollChanged(object sender, ScrollChangedEventArgs e) {
			((sender as FrameworkElement)?.DataContext as IVerticalScrollingObserver)?.OnVerticalScroll(e.ExtentHeight, e.VerticalOffset, e.ViewportHeight);
		}
	}
}
