/*
 * Holds the serializable content of one stat cell: the id of the shown entity plus colour ranges,
 * font, alignment and an optional popup. The ProtoInclude tags let the generic subclasses for
 * Filter and ExpressionStat serialize through this base type. GetFiltersToImport collects the ids
 * the cell depends on. WithFontOptions and Aligned return the same instance, so calls can be
 * chained.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	[ProtoInclude (100, typeof (StatCellContent<Filter>))]
	[ProtoInclude (101, typeof (StatCellContent<ExpressionStat>))]
	public class StatCellContent : ProtoObject, IHasFontOptions, IPopupAssignable, IHasFiltersToImport, IHasTemplatableFontOptions, IAlignable, IHasIsDefault
	{

		[ProtoMember (1)]
		public int EntityId { get; set; }

		[ProtoMember (2)]
		public List<ColorRange> ColorRanges { get; set; }


		[ProtoMember (3)]
		public int ColorRangesDependancyId { get; set; }

		[ProtoMember (4)]
		public bool DoNotShowVsHeroStatInScopes { get; set; }

		[ProtoMember (5)]
		public bool DoNotSubstituteByVsHeroStat { get; set; }

		/// <summary>
		/// Reading yields null until TemplatableFontOptions exists. Writing creates that wrapper on
		/// demand and stores the value as its custom value.
		/// </summary>
		public FontOptions FontOptions
		{
			get { return TemplatableFontOptions?.Value; }
			set
			{
				(TemplatableFontOptions ?? (TemplatableFontOptions = new Templatable<FontOptions> ())).SetCustomValue (value);
			}
		}

		[ProtoMember (6)]
		public Templatable<FontOptions> TemplatableFontOptions { get; set; }

		[ProtoMember (7, IsRequired = true)]
		public HorizontalAlignment HorizontalAlignment { get; set; }

		/// <summary>
		/// The initializer sets Center. IsRequired makes a value of Top, the enum's zero value, get
		/// written and read back instead of silently reverting to Center.
		/// </summary>
		[ProtoMember (8, IsRequired = true)]
		public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;
    
		[ProtoMember (9)]
		public int AssignedPopupId { get; set; }

		[ProtoMember (10)]
		public bool IsPopupAssigned { get; set; }

		public StatCellContent ()
		{
		}

		public StatCellContent (int entityId)
		{
			EntityId = entityId;
		}

		/// <summary>
		/// A positive colour-range dependency id is yielded first. Popup filters are followed only
		/// when the popup is flagged, has a non-zero id and is not yet in importedItemsIds, which
		/// keeps a popup from being walked again.
		/// </summary>
		public virtual IEnumerable<int> GetFiltersToImport (HashSet<int> importedItemsIds)
		{
			if (ColorRangesDependancyId > 0)
				yield return ColorRangesDependancyId;
			if (
				IsPopupAssigned
				&& AssignedPopupId != 0
				&& !importedItemsIds.Contains (AssignedPopupId))
			{
				foreach (int id in FiltersToImportHelper.GetFiltersToImportFromAssignedPopup (
					AssignedPopupId, importedItemsIds))
					yield return id;
			}
		}

		public StatCellContent WithFontOptions (Templatable<FontOptions> templatableFontOptions)
		{
			TemplatableFontOptions = templatableFontOptions;
			return this;
		}

		public StatCellContent Aligned (HorizontalAlignment horizontal,
			VerticalAlignment vertical)
		{
			HorizontalAlignment = horizontal;
			VerticalAlignment = vertical;
			return this;
		}

		/// <summary>
		/// A cell with no entity, meaning EntityId 0, counts as default.
		/// </summary>
		public virtual bool IsDefault ()
		{
			return EntityId == 0;
		}
	}
}
