/*
 * Describes one cell of a stats table grid: its position and span, background, border, padding,
 * alignment, display options and a content object. Most members test which interfaces Content
 * implements to read a filter or expression-stat id, a popup id, font options or items to import.
 * SetStat and SetFilter replace the content with stat content and carry over its font options and
 * alignment. Intersects tests grid overlap between cells. Fields are serialized by protobuf under
 * fixed member numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	public class StatsTableCell : IHasIsDefault, IHasFiltersToImport, IHasDisplayFilters, IHasRequiredStatsToImport
	{
		[ProtoMember(1)] public int Row;
		[ProtoMember(2)] public int Column;
		/// <summary>
		/// A cell covers columns Column to Column + ColumnSpan - 1, and likewise for rows.
		/// </summary>
		[ProtoMember(3)] public int RowSpan = 1;
		[ProtoMember(4)] public int ColumnSpan = 1;
		[ProtoMember(5)] public Templatable<CellBackground> Background;
		[ProtoMember(6)] public SerializableThickness BorderThickness = new SerializableThickness();

		[ProtoMember(8)] public ProtoObject Content;

		[ProtoMember(11)] public Templatable<BorderOptions> Border;

		[ProtoMember(13)] public DisplayOptions DisplayOptions;
		[ProtoMember(14)] public SerializableThickness Padding = new SerializableThickness(4, 2, 4, 2);

		[ProtoMember(15)] public HorizontalAlignment HorizontalAlignment = HorizontalAlignment.Left;
		[ProtoMember(16)] public VerticalAlignment VerticalAlignment = VerticalAlignment.Center;
		[ProtoMember(17)] public bool IsDisplayOptionsHidden;
		[ProtoMember(18)] public bool ShowOnlyOnHero;

		/// <summary>
		/// This is one shared mutable instance, so changing its fields affects every reader of
		/// Default.
		/// </summary>
		public static StatsTableCell Default = new StatsTableCell();

		public StatsTableCell()
		{
		}

		/// <summary>
		/// The constructor takes the column before the row.
		/// </summary>
		public StatsTableCell(int column, int row, ProtoObject content)
		{
			Row = row;
			Column = column;
			Content = content;
		}

		public bool IsShownBySameHotKey(HotKeyCombo hotKeyCombo)
		{
			return DisplayOptions?.HotKeyCombo?.IsSame(hotKeyCombo) == true;
		}

		public StatsTableCell SetFilter(int filterId)
		{
			return SetStat<Filter>(filterId);
		}

		/// <summary>
		/// The new content takes the old content's templatable font options, or null when it has
		/// none. If the old content is alignable, its alignment is copied too. The cell itself is
		/// returned for chaining.
		/// </summary>
		public StatsTableCell SetStat<T>(int statId) where T : MultiEntity
		{
			var content = Content;
			var statContent = new StatCellContent<T>(statId).WithFontOptions(
				(Content as IHasTemplatableFontOptions)?.TemplatableFontOptions);

			if (content is IAlignable alignable)
			{
				statContent.Aligned(alignable.HorizontalAlignment, alignable.VerticalAlignment);
			}

			Content = statContent;

			return this;
		}

		public TextCellContent TextContent =>
			Content as TextCellContent;

		public bool IsTextual =>
			Content is TextCellContent;

		public int AssignedPopupId
		{
			get
			{
				// Returns 0 when no popup is flagged as assigned, even if the content stores an
				// id.
				var assignable = Content as IPopupAssignable;
				if (assignable == null || !assignable.IsPopupAssigned)
				{
					return 0;
				}

				return assignable.AssignedPopupId;
			}
		}

		public int? ContentFilterId
		{
			get
			{
				// IFilterContainer wins. Only content without it falls back to a filter
				// multi-entity container's EntityId, and any other content gives null.
				var stat = this.Content as IFilterContainer;
				if (stat == null)
				{
					if (this.Content is IMultiEntityContainer<Filter> multiEntityFilter)
					{
						return multiEntityFilter.EntityId;
					}

					return null;
				}

				return stat.FilterId;
			}
		}

		public int? ContentExpressionStatId
		{
			get
			{
				if (this.Content is IMultiEntityContainer<ExpressionStat> multiEntityStat)
				{
					return multiEntityStat.EntityId;
				}

				return null;
			}
		}

		public bool ContainsValidFilter =>
			this.ContentFilterId!=null && ((int)this.ContentFilterId).IsValidEntityId<Filter>();

		public bool ContainsValidExpressionStat =>
			ContentExpressionStatId != null && ((int) ContentExpressionStatId).IsValidEntityId<ExpressionStat>();

		public bool ShouldBeShownIfStatisticsProhibited =>
			Content is IShoudBeShownIfStatisticsProhibited;

		public bool RequiresBorder()
		{
			return true;
		}

		/// <summary>
		/// A cell is default when it has no background, either default border thickness or no
		/// border options, and content that is null or reports itself default. Content without
		/// IHasIsDefault counts as non-default. Padding, alignment and display options are not
		/// checked.
		/// </summary>
		public bool IsDefault()
		{
			return Background == null &&
			       (BorderThickness.IsDefault() || Border == null) &&
			       (Content == null || Content is IHasIsDefault && ((IHasIsDefault) Content).IsDefault());
		}

		public bool IsContentDefault() =>
			Content == null || Content is IHasIsDefault && ((IHasIsDefault)Content).IsDefault();

		public DisplayOptions GetOrCreateDisplayOptions()
		{
			if (DisplayOptions == null)
			{
				DisplayOptions = new DisplayOptions();
			}

			return DisplayOptions;
		}

		public override string ToString()
		{
			return $"{Column},{Row},{ColumnSpan},{RowSpan},{Content}";
		}

		public IEnumerable<int> GetDisplayFiltersIds()
		{
			// Yields nothing when DisplayOptions is null. The check runs only when the sequence is
			// enumerated.
			if (DisplayOptions != null)
			{
				foreach (var filterId in DisplayOptions.GetDisplayFiltersIds())
				{
					yield return filterId;
				}
			}
		}

		/// <summary>
		/// Display-option filters come first, then those from the content. Ids are not
		/// de-duplicated here.
		/// </summary>
		public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
		{
			if (DisplayOptions != null)
			{
				foreach (var filterId in DisplayOptions.GetFiltersToImport(importedItemdsIds))
				{
					yield return filterId;
				}
			}
			if (Content is IHasFiltersToImport filterContent)
			{
				foreach (var filterId in filterContent.GetFiltersToImport(importedItemdsIds))
				{
					yield return filterId;
				}
			}
		}

		public bool Intersects(StatsTableCell cell)
		{
			return this.Intersects(cell.Column, cell.Row, cell.ColumnSpan, cell.RowSpan);
		}

		public bool Intersects(int column, int row, int columnSpan = 1, int rowSpan= 1)
		{
			// For a cell at column 2 with ColumnSpan 3, point (4, Row) hits and (5, Row) misses.
			// Larger areas are compared as Rect values through OverlayedBy.
			if (columnSpan == 1 && rowSpan == 1)
			{
				return this.Column <= column && column <= this.Column + this.ColumnSpan - 1 
				                             && this.Row <= row && row <= this.Row + this.RowSpan - 1;
			}

			var cell = new Rect(this.Column, this.Row, this.ColumnSpan, this.RowSpan);
			var checkedCell = new Rect(column, row, columnSpan, rowSpan);
			return checkedCell.OverlayedBy(cell);
		}


		public void SetFontOptionsTemplate(Template<FontOptions> template)
		{
			if (template == null)
			{
				throw new ArgumentNullException(nameof(template));
			}

			if (Content is IHasTemplatableFontOptions hasTemplatableFontOptions)
			{
				// Points the content at the template by id and replaces any custom font options.
				// Content without templatable font options is left unchanged.
				hasTemplatableFontOptions.TemplatableFontOptions = new Templatable<FontOptions>(template.Id);
			}
		}

		public void SetBackgroundTemplate(Template<CellBackground> template)
		{
			if (template == null)
			{
				throw new ArgumentNullException(nameof(template));
			}

			// This replaces any custom background with a reference to the template's id.
			this.Background = new Templatable<CellBackground>(template.Id);
		}

		public FontOptions FontOptions => (Content as IHasFontOptions)?.FontOptions;
		
		public IEnumerable<RequiredStats> GetRequiredStatsToImport()
		{
			if (Content is IHasRequiredStatsToImport hasRequiredStatsToImport)
			{
				return hasRequiredStatsToImport.GetRequiredStatsToImport();
			}

			// Content that does not supply required stats yields an empty sequence rather than
			// null.
			return Enumerable.Empty<RequiredStats>();
		}
	}
}
