/*
 * Logical text block that shows a player's name, truncated to an optional maximum length and
 * optionally coloured by another stat's value. The name is the selected room's nickname when the
 * context shows a popup and has a selected room; otherwise it is the alias title. GetRootView then
 * makes each line exactly as tall as the font.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using Placeholders;

namespace ZenreVex.DataView
{
	public class NicknameCellContentViewLogical : TextBlockLogical
	{
		private readonly NicknameCellContent nicknameCellContent;
		private readonly StatisticsViewData data;
		/// <summary>
		/// Holds the ViewState given to the constructor.
		/// </summary>
		private readonly ViewState contextMenuLayoutType;

		public NicknameCellContentViewLogical(NicknameCellContent nicknameCellContent, StatisticsViewData data, ViewState context) : base(GetNickname(context, data), nicknameCellContent.FontOptions ?? FontOptions.Default)
		{
			this.nicknameCellContent = nicknameCellContent;
			this.data = data;
			this.contextMenuLayoutType = context;

			if (nicknameCellContent.MaxLength != null)
			{
				// Example: with MaxLength 5, "abcdefgh" becomes "abcde...", so the shown text can
				// be three characters longer than the limit.
				if (GetNickname(context, data).Length > nicknameCellContent.MaxLength.Value)
				{
					this.Text = GetNickname(context, data).Substring(0, nicknameCellContent.MaxLength.Value) + "...";
				}
			}
			
			this.VerticalAlignment = nicknameCellContent.VerticalAlignment;
			this.HorizontalAlignment = nicknameCellContent.HorizontalAlignment;

			// Colouring needs both a nonzero dependency id and at least one range. If the stat is
			// missing or GetColor returns null, the existing foreground is kept.
			if (nicknameCellContent.ColorRangesDependancyId != 0 && nicknameCellContent.ColorRanges?.Count > 0)
			{
				var dependedStat = data.GameTypeStatData?.GetStatData(nicknameCellContent.ColorRangesDependancyId.GetFilterShortId());
				if (dependedStat != null)
				{
					FontOptions.Foreground = ColorRangesHelper.GetColor(nicknameCellContent.ColorRanges, dependedStat.StatValueDouble()) ?? FontOptions.Foreground;
				}
			}
		}

		private static string GetNickname(ViewState h, StatisticsViewData k)
		{
			if (h.ShowPopup && h.SelectedRoom != null)
			{
				return h.SelectedRoom.Value.Nickname;
			}

			return k.PlayerAliasKeyTitle;
		}

		public override FrameworkElement GetRootView()
		{
			var viewElement = (TextBlock)base.GetRootView();
			// BlockLineHeight with LineHeight equal to FontSize fixes every line to the font size,
			// so the text takes no extra leading inside tight cells.
			viewElement.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
			viewElement.LineHeight = viewElement.FontSize;
			RootView = viewElement;
			// Links the created TextBlock back to this logical object before it is returned.
			ManualTreeHelper.SetLogicalView(viewElement, this);
			return viewElement;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
