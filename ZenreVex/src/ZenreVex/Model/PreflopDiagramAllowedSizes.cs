using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZenreVex.Model
{
    /// <summary>
    /// The sizes a preflop diagram (13×13 cells) can take, by ascending edge: the small ones draw
    /// plain cells, the middle ones add grid lines, the large ones hand abbreviations and counts.
    /// A diagram stores the size's Id.
    /// </summary>
    public static class PreflopDiagramAllowedSizes
    {
        public static readonly List<PreflopDiagramSize> Sizes = new List<PreflopDiagramSize>
        {
            new PreflopDiagramSize { Id = 1, Edge = 104, MarginBetwwenCells = false, ShowGridLines = false, ShowCardMarkers = false, CornerRadius = 0 },
            new PreflopDiagramSize { Id = 2, Edge = 130, ShowGridLines = false, ShowCardMarkers = false, CornerRadius = 1 },
            new PreflopDiagramSize { Id = 3, Edge = 156, CornerRadius = 1 },
            new PreflopDiagramSize { Id = 4, Edge = 195, CornerRadius = 2 },
            new PreflopDiagramSize { Id = 5, Edge = 260, ShowCellAbbreviations = true, AbbreviationFontWeight = FontWeights.Normal, CellAbbrFontSize = 8, CornerRadius = 2 },
            new PreflopDiagramSize { Id = 6, Edge = 325, ShowCellAbbreviations = true, AbbreviationFontWeight = FontWeights.Normal, CellAbbrFontSize = 10, ShowHandsCounts = true, HandsCountFontSizeNormal = 9, HandsCountFontSizeReduced = 8, CornerRadius = 3 },
            new PreflopDiagramSize { Id = 7, Edge = 390, ShowCellAbbreviations = true, AbbreviationFontWeight = FontWeights.SemiBold, CellAbbrFontSize = 12, ShowHandsCounts = true, CornerRadius = 3 },
        };

        public static PreflopDiagramSize GetMaxSize() => Sizes.Last();

        /// <summary>
        /// An unknown id (e.g. from an older file) gives the largest size.
        /// </summary>
        public static PreflopDiagramSize GetPreflopDiagramSize(int id) => Sizes.FirstOrDefault(size => size.Id == id) ?? GetMaxSize();

        /// <summary>
        /// The size whose edge is closest to the given width (the smaller one on a tie).
        /// </summary>
        public static PreflopDiagramSize GetNearestSize(double width) => Sizes.OrderBy(size => Math.Abs(size.Edge - width)).First();
    }
}
