/*
 * Produces the notes icon element on request. It keeps the statistics data and view state given at
 * construction and uses them to build a new icon view with its own view model. The element is
 * centered vertically and left-aligned.
 */
using System.Windows;
using Placeholders;

namespace ZenreVex.DataView
{
	public class NotesIconViewLogical : FrameworkElementLogical
	{
		private readonly StatisticsViewData _data;
		private readonly ViewState _context;
		
		public NotesIconViewLogical(StatisticsViewData data, ViewState context)
		{
			_data = data;
			_context = context;
			VerticalAlignment = VerticalAlignment.Center;
			HorizontalAlignment = HorizontalAlignment.Left;
		}

		public override FrameworkElement GetRootView()
		{
			// Every call creates a new view and view model, so nothing is shared between the roots
			// it returns.
			return SetProperties(new NotesIconManualView
			{
				DataContext = new NotesIconManualViewModel(_data.PlayerAliasKey, _data.GameTypeProfile, _context),
				Height = 15,
				MinWidth = 20,
			});
		}

		public override string ToString() => "NI";
	}
}
