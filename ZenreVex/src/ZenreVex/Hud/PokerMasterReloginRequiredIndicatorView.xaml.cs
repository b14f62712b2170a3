/*
 * WPF user control whose constructor loads its XAML markup from application resources.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Hud
{
	public partial class PokerMasterReloginRequiredIndicatorView : UserControl
	{
		/// <summary>
		/// Set on first load so later calls return early.
		/// </summary>
		private bool _contentLoaded;

		public PokerMasterReloginRequiredIndicatorView()
		{
			InitializeComponent();
		}

		public void InitializeComponent()
		{
			if (_contentLoaded)
			{
				return;
			}
			_contentLoaded = true;
			var resourceLocator =
				new System.Uri(
					"/ZenreVex;component/Hud/Indicators/PokerMasterReloginRequiredIndicatorView.xaml",
					System.UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}
	}
}
