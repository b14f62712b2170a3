/*
 * Holds serializable settings that point at a filter by its id. HandsContainer and
 * PreflopDiagramOptions each return only their own FilterId from GetFiltersToImport.
 * PreflopDiagramOptions also stores the id of a diagram size. PreflopDiagramSize holds the display
 * settings for one such size, and sizes sort by their Edge value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	public class FilterContainer
	{
		[ProtoMember (1)]
		public int FilterId;
	}

	[ProtoContract]
	public class HandsContainer : ProtoObject, IFilterContainer, IHasFiltersToImport
	{
		public HandsContainer ()
		{
		}

		public HandsContainer (int filterId)
		{
			FilterId = filterId;
		}

		[ProtoMember (1)]
		public int FilterId { get; set; }

    
		/// <summary>
		/// The set of already imported ids is not read, so FilterId is returned even when it is
		/// zero or already in the set.
		/// </summary>
		public IEnumerable<int> GetFiltersToImport (HashSet<int> importedItemdsIds)
		{
			yield return FilterId;
		}
	}

	[ProtoContract]
	public class PreflopDiagramOptions : ProtoObject, IFilterContainer, IHasFiltersToImport
	{
		[ProtoMember (1)]
		public int SizeId;

		[ProtoMember (2)]
		public int FilterId { get; set; }

		public PreflopDiagramOptions ()
		{
		}

		public PreflopDiagramOptions (int filterId)
		{
			FilterId = filterId;
			// A new options object starts at the largest allowed size. The parameterless
			// constructor leaves SizeId at 0 until a value is assigned.
			SizeId = PreflopDiagramAllowedSizes.GetMaxSize ().Id;
		}

		public IEnumerable<int> GetFiltersToImport (HashSet<int> importedItemdsIds)
		{
			yield return FilterId;
		}
	}

	public class PreflopDiagramSize : IComparable<PreflopDiagramSize>
	{
		public int Id;
		public double Edge;

		public bool ShowCellAbbreviations;
		public FontWeight AbbreviationFontWeight;

		public bool ShowHandsCounts;

		public bool MarginBetwwenCells = true;
		public bool ShowGridLines = true;
		public bool ShowCardMarkers = true;

		public double CornerRadius;
		public double CellAbbrFontSize = 12;
		public double HandsCountFontSizeNormal = 12;
		public double HandsCountFontSizeReduced = 11;

		/// <summary>
		/// Only Edge is compared, so two sizes with equal Edge count as equal. For example, Edge 20
		/// sorts before Edge 30.
		/// </summary>
		public int CompareTo (PreflopDiagramSize other)
		{
			return Edge.CompareTo (other.Edge);
		}
	}
}
