using System.Linq;
using System.Windows;
using Common;
using ZenreVex.DataView;
using ZenreVex.Model;

namespace Placeholders
{
	public static partial class StatPopupFactory
	{
		/// <summary>
		/// Builds the popup window of a cell's assigned popup id: the id of a popup profile opens
		/// all of its stat pages as tabs, the id of one stat page opens that page alone. Returns
		/// null when no profile or page has that id.
		/// </summary>
		public static Window GetPopup(int popupId, StatisticsViewData data, ViewState context)
		{
			var profiles = Workflow.Get<EntityRepository<PopupProfile>>().Entities.Where(o => o?.Popup != null).ToList();

			FrameworkElementLogical content;
			var profile = profiles.FirstOrDefault(o => o.Id == popupId);
			if (profile != null)
			{
				content = new PopupViewLogical(profile.Popup, data, context);
			}
			else
			{
				var statPage = profiles.SelectMany(o => o.Popup.StatPages).FirstOrDefault(o => o.Id == popupId);
				if (statPage == null)
				{
					return null;
				}
				content = new StatPageViewLogical(statPage, data, context);
			}

			var window = (Window)ManualTreeHelper.BuildVisualTree(null, new PopupWindowLogical(content), null);
			window.Title = data.PlayerAliasKeyTitle;
			return window;
		}

		public static Window CreateScopesPopup(int popupId, StatisticsViewData data, ViewState context) => GetPopup(popupId, data, context);
	}
}
