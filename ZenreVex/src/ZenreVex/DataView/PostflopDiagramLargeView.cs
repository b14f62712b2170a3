/*
 * Popup section that charts how many of the hands counted in TotalHands fall into each postflop
 * filter group, then optionally lists the hands. Each chart row shows the group abbreviation, a
 * rounded percentage, a dark track with a coloured bar sized to the group's share and a hits/total
 * label. Hovering the percentage or the bar lists those hands. The chart is built only while the
 * context is not loaded. The hand list appears only when hand data is given and no custom filter
 * is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView.HandList;
using ZenreVex.Model;
using ZenreVex.Properties;
using Placeholders;
using Brush = System.Windows.Media.Brush;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace ZenreVex.DataView
{
	public class PostflopDiagramLargeView : Grid
	{
		/// <summary>
		/// Full track width; a bar's width is this value times hits divided by total hands.
		/// </summary>
		private const double WidthInTotalWidth = 300;
		private const double HeightInTotalWidth = 15;
		private static readonly FontOptions _defaultFontOptions = new FontOptions()
		{
			Foreground = "White", FontSize = 12
		};
		private static readonly Brush backgroundBrush = BrushCache.Default.GetBrush("#262626");

		public PostflopDiagramLargeView(PostflopDiagramDataProxy data,
			IFocusedPlayerProvider iFocusedPlayerProvider,
			List<NoteGroup> noteGroups,
			ViewState context,
			int filterId,
			IEnumerable<HandViewProps> handViewDatas = null)
		{
			// The first row holds the chart expander, and the row added further down holds the
			// hand list, even when either stays empty.
			this.AddRows(1);
			if (!context.IsLoaded)
			{
				var statGrid = new Grid();
				// The expander's open state is saved in ConfigPopupsOnStats under this key, so it
				// is restored the next time a popup is built.
				this.Children.Add(statGrid.PackedIntoExpander(Properties.PopupHudEditor.PostflopDiagramCaps).SaveExpansionState(ConfigPopupsOnStats.Instance, $"IsPostflopDiagramExpanded")
					.WithMargin(0, 8, 0, 0));

				// Columns are abbreviation, percentage and bar, and the star column takes the
				// leftover width.
				statGrid.AddColumns(3, GridLength.Auto);
				statGrid.AddColumns(1, new GridLength(1, GridUnitType.Star));
				if (data != null)
				{
					for (var i = 0; i < data.ListCellDataProxies.Count; i++)
					{
						var cellData = data.ListCellDataProxies[i];
						// A row is added even for null entries, so grid row i always matches list
						// index i.
						statGrid.AddRows(1);
						if (cellData != null)
						{
							statGrid
								.AddChild(cellData.FilterGroup?.Abbreviation?.ToTextBlock(_defaultFontOptions), 0, i)
								?.WithMargin(0, 4, 0, 0)
								.AlignLeftCenter();
							// Example: 37 hits out of 120 hands gives 3700 / 120 = 30.83, shown as
							// "31%".
							statGrid.AddChild((Math.Round(cellData.HitedHandsCount * 100 / (double)data.TotalHands) + "%").ToTextBlock(_defaultFontOptions), 1, i)?
								.WithMargin(8, 4, 0, 0)
								.WithPopupOnHover(HandIdViewProps.FromHandIds(cellData.ListHitedHandsIds, h => h.Group(cellData.FilterGroup).Player(iFocusedPlayerProvider).DetectPlayerBasedOnFilter(context.GetUseCustomFilter()).NoteGroups(noteGroups).Filter(filterId).CustomFilter(context.GetCustomFilter())));
							statGrid.AddChild(new Rectangle {Width = WidthInTotalWidth, Height = HeightInTotalWidth, Fill = backgroundBrush}, 2, i)?.WithMargin(8, 4, 0, 0);
							// Example: 37 of 120 hands gives 37 * 300 / 120 = 92.5 wide,
							// left-aligned over the 300-wide track in the same cell.
							statGrid.AddChild(new Rectangle {Width = cellData.HitedHandsCount * WidthInTotalWidth / data.TotalHands, Height = HeightInTotalWidth,
									Fill = BrushCache.FilterGroupsBrushes.GetBrush(cellData.FilterGroup.Color)}, 2, i)?
								.WithMargin(8, 4, 0, 0).AlignToLeft()
								.WithPopupOnHover(HandIdViewProps.FromHandIds(cellData.ListHitedHandsIds, h => h.Player(iFocusedPlayerProvider).DetectPlayerBasedOnFilter(context.GetUseCustomFilter()).NoteGroups(noteGroups).Group(cellData.FilterGroup).Filter(filterId).CustomFilter(context.GetCustomFilter())));
							// The hits/total label shares the bar's column and is centred over the
							// track.
							statGrid.AddChild((cellData.HitedHandsCount + "/" + data.TotalHands).ToTextBlock(_defaultFontOptions), 2, i)?.AlignToCenter().WithMargin(0, 4, 0, 0);
						}
					}
				}
			}

			this.AddRows(1);
			if (handViewDatas != null && !context.GetUseCustomFilter())
			{
				// RowDefinitions.Count - 1 targets the row just added above.
				this.AddChild(HandList.HandListView.Create(handViewDatas.ToList()).RestrictHeight().PackedIntoExpander("HANDS").SaveExpansionState(ConfigPopupsOnStats.Instance, $"IsPostflopHandsExpanded")?.WithMargin(0, 8, 0, 0), 0, RowDefinitions.Count - 1, 0, 5);
			}
		}
	}
}
