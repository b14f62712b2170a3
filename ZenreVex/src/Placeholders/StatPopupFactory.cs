/*
 * Builds the floating window shown for a stat cell. It picks one of three views: a locked view, a
 * preflop breakdown or a postflop breakdown, each paired with the filter's description view.
 * CreateStatPopup works on a copy of the caller's ViewState with popup-specific flags. It returns
 * null when there is no stat data or the entity id has no filter. AttachStatPopupOnClick builds a
 * fresh popup on each left press and replaces its pin, move and close behaviour before showing it.
 */
using System.Windows;
using App.Choices;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.DataView;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;

namespace Placeholders
{
	public static partial class StatPopupFactory
	{
		public static Window CreateStatPopup(StatCellContent statCellContent, StatisticsViewData data, ViewState context)
		{
			// Cloning keeps the three flag changes below out of the caller's ViewState, which the
			// click handler in AttachStatPopupOnClick captures and passes here on every press.
			context = context.Clone();
			context.ShowAllStats = false;
			context.IsPinned = false;
			context.ShowHud = true;
			
			if (data.StatData == null)
			{
				return null;
			}

			var filter = statCellContent.EntityId.GetFilter();
			if (filter == null)
			{
				return null;
			}

			// When AccessGuard is not active, the locked view replaces the stat breakdown, and its
			// -20 margin on every side lets it extend past its container.
			if (!AccessGuard.IsActive())
			{
				return new PopupWithDescriptionWindow(new LockedStatPopupView(statCellContent.EntityId, data, context).WithMargin(-20, -20, -20, -20),
						filter.GetDescriptionView(false))
					.ToMoveWindowByLeftMouse(true)
					.ToPinOnMoved(true)
					.ToPinOnRightClick()
					.ToOpenMainPopupOnClickWithoutMove(data.PlayerAliasKey, data.GameTypeProfile, context, data.CurrentHand)
					.ToCloseOnLeftClick(true, null);
			}
			
			// Preflop filters get the preflop view and everything else falls through to the
			// postflop view. In both, the content is padded by 8, wrapped in a scroll viewer and
			// offset by -8, and the window height is capped to the working area.
			if(filter.IsPreflopFilter())
				return new PopupWithDescriptionWindow(new PreflopStatPopupView(statCellContent.EntityId, data, context, null)
							.WithMargin(8, 8, 8, 8)
							.PackedIntoDarkScrollViewer(false)
							.WithMargin(-8, -8, -8, -8),
						filter.GetDescriptionView(false))
					.ReduceHeightToFitWorkingArea()
					.ToMoveWindowByLeftMouse(true)
					.ToPinOnMoved(true)
					.ToPinOnRightClick()
					.ToOpenMainPopupOnClickWithoutMove(data.PlayerAliasKey, data.GameTypeProfile, context, data.CurrentHand)
					.ToCloseOnLeftClick(true, null);

			return new PopupWithDescriptionWindow(new PostflopStatPopupView(statCellContent.EntityId, data, context, null)
						.WithMargin(8, 8, 8, 8)
						.PackedIntoDarkScrollViewer(false)
						.WithMargin(-8, -8, -8, -8),
					filter?.GetDescriptionView(false))
				.ReduceHeightToFitWorkingArea()
				.ToMoveWindowByLeftMouse(true)
				.ToPinOnMoved(true)
				.ToPinOnRightClick()
				.ToOpenMainPopupOnClickWithoutMove(data.PlayerAliasKey, data.GameTypeProfile, context, data.CurrentHand)
				.ToCloseOnLeftClick(true, null);
		}

		public static void AttachStatPopupOnClick(this FrameworkElement control, int filterId, StatisticsViewData hudData, ViewState context)
		{
			control.MouseLeftButtonDown += (sender, args) =>
			{
				// Popups are suppressed only when the context is read-only and the global
				// DisablePopups setting is on; in every other case a click opens one.
				if (context.IsReadOnly && ConfigHudGeneral.I.DisablePopups)
				{
					return;
				}
				
				var popup = CreateStatPopup(new StatCellContent(filterId), hudData, context);

				if (popup == null)
				{
					return;
				}

				// These calls override the behaviour set in CreateStatPopup: clicking or moving no
				// longer pins the window, it can be dragged with either button, and either click
				// closes it.
				popup
					.ToPinOnMouseClick(false)
					.ToPinOnMoved(false)
					.ToMoveByRightMouse(true)
					.ToMoveWindowByLeftMouse(true)
					.ToCloseOnRightClick(true, null)
					.ToCloseOnLeftClick(true, null)
					.Show();

				// Marking the press handled stops it from bubbling to parent elements after the
				// popup has been shown.
				args.Handled = true;
			};
		}
	}
}
