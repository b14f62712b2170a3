/*
 * Attaches two hover popups to the notes icon. Hovering the rectangle opens a player notes window,
 * and hovering the border opens a color-marker picker stacked above the player's recent hands.
 * Both factory methods choose the player key the same way and build a new window on each call. The
 * hover delay comes from the stats popup configuration.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Interaction logic for NotesIconManualView.xaml
	/// </summary>
	public partial class NotesIconManualView
	{
		public NotesIconManualView()
		{
			InitializeComponent();
			// These controllers must be created after InitializeComponent, because IconRectangle
			// and IconBorder are only assigned by it.
			new PopupTreeController(IconRectangle, GetLastHandsWindow, ConfigStatsPopupGeneral.HoverDelay(true));
            new PopupTreeController(IconBorder, GetNotesDialogWindow, ConfigStatsPopupGeneral.HoverDelay(true));
        }

		public const int MaxLastHandsCount = 30;

		/// <summary>
		/// A DataContext of any other type makes this cast throw, so the view depends on its
		/// creator setting the matching view model.
		/// </summary>
		private NotesIconManualViewModel ViewModel => (NotesIconManualViewModel)DataContext;
		
		private Window GetNotesDialogWindow()
		{
			// A single-player key for the selected room is used only when the context shows a
			// popup and has a selected room. Otherwise the view model's own key is used.
			var playerAliasKey = ViewModel.Context.ShowPopup && ViewModel.Context.SelectedRoom != null ? PlayerAliasKey.FromSinglePlayer(ViewModel.Context.SelectedRoom.Value) : ViewModel.PlayerAliasKey;
			var viewModel = new ColorMarkerDialogViewModel(playerAliasKey, ViewModel.GameType, ViewModel.Context);
			var window = new PopupWindow(5, 5)
			{
				Content = new StackPanel().WithChildren(
					new ContentControl
					{
						Content = viewModel,
						ContentTemplate = (DataTemplate)Application.Current.FindResource("ColorMarkerDialogNoteIconTemplate"),
						HorizontalAlignment = HorizontalAlignment.Left,
					},
					new LastHandsDialogView(playerAliasKey, maxHandsCount: MaxLastHandsCount, noteGroups: ViewModel.GetNoteGroups().ToList()).PackedIntoDarkScrollViewer(false)
						.WithMaxHeight(300)
						.WithMargin(0, 8, 0, 0)
				),
			}.ReduceHeightToFitWorkingArea().ToMoveWindowByLeftMouse(withoutKeyboard: true).SetPinOnLeftClick().ToPinOnMoved(true).ToPinOnRightClick();
			// Picking a marker closes the window, which runs the Closing save and then the Closed
			// handler.
			viewModel.ColorMarkerChanged += c => window.Close();
			// The picked marker is saved as the window closes.
			window.Closing += delegate { viewModel.OnParentWindowClosing(); };
			window.Closed += delegate
			{
				// Closing the window marks every unchecked hand of this player as checked.
				Workflow.Get<IUncheckedHandsService>().SetAllHandsChecked(playerAliasKey);
			};
			window.Topmost = true;
			window.ToCloseAfterNote(true);
			return window;
		}

		private Window GetLastHandsWindow()
		{
			var playerAliasKey = ViewModel.Context.ShowPopup && ViewModel.Context.SelectedRoom != null ? PlayerAliasKey.FromSinglePlayer(ViewModel.Context.SelectedRoom.Value) : ViewModel.PlayerAliasKey;
			var window = new PopupWindow(5, 5)
			{
				Content = new PlayerNotesView(playerAliasKey, ViewModel.GameType, ViewModel.GetNoteGroups(), ViewModel.Context),
				Topmost = true,
			}.ReduceHeightToFitWorkingArea().ToMoveWindowByLeftMouse(withoutKeyboard: true).ToPinOnRightClick().SetPinOnLeftClick();

			// The helper is enabled and told the player key before its instance is attached to
			// this window.
			SaveNotesInWindowHelper.SetEnabled(window, true);
			SaveNotesInWindowHelper.SetPlayer(window, playerAliasKey);
			SaveNotesInWindowHelper.SetInstance(window, new SaveNotesInWindowHelper(window));
			return window;
		}
	}
}
