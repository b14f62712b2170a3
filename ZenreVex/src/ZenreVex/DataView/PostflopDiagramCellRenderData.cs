using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    /// <summary>
    /// One filter group's bar of a postflop diagram, placed after the bars made before it. A
    /// horizontal diagram lines the bars up at full height, each as wide as its share of the hands
    /// (or all equally wide); a vertical diagram gives them equal widths and heights relative to the
    /// biggest group. The options are the diagram's own when personal, else ConfigPostflopDiagram's.
    /// </summary>
    public class PostflopDiagramCellRenderData
    {
        public readonly FilterGroup FilterGroup;
        public readonly int FilterGroupId;
        public readonly int HandsCount;
        public readonly int Percents;
        public readonly string Background;
        public readonly string HandsCountForeground = "Black";
        public readonly double HandsCountFontSize;
        public readonly bool IsVertical;
        public readonly bool ShowPercents;
        public readonly bool ShowHandsCount;
        public readonly double RelativeStartPointX;
        public readonly double RelativeWidth;
        public readonly double RelativeHeight;

        public PostflopDiagramCellRenderData(PostflopDiagramCellContent diagram, PostflopDiagramCellDataProxy cellProxy, PostflopDiagramDataProxy diagramProxy, List<PostflopDiagramCellRenderData> previousCells)
        {
            var config = ConfigPostflopDiagram.Instance;
            IsVertical = diagram.IsOptionsPersonal ? diagram.IsVertical : config.IsVertical;
            ShowPercents = diagram.IsOptionsPersonal ? diagram.ShowPercents : config.ShowPercents;
            ShowHandsCount = diagram.IsOptionsPersonal ? diagram.ShowHandsCount : config.ShowHandsCount;
            var equalSizes = diagram.IsOptionsPersonal ? diagram.IndicatorsHasEqualSizes : config.IndicatorsHasEqualSizes;
            HandsCountFontSize = config.HandsCountFontSize;

            FilterGroup = cellProxy.FilterGroup;
            FilterGroupId = cellProxy.FilterGroupId;
            HandsCount = cellProxy.HitedHandsCount;
            Percents = (int)Math.Round(HandsCount * 100d / diagramProxy.TotalHands);
            Background = FilterGroup?.Color;

            var cellsWithHands = diagramProxy.ListCellDataProxies.Where(x => x.HitedHandsCount > 0).ToList();
            RelativeStartPointX = previousCells.Sum(c => c.RelativeWidth);
            RelativeWidth = IsVertical || equalSizes ? 1d / cellsWithHands.Count : HandsCount / (double)diagramProxy.TotalHands;
            RelativeHeight = IsVertical ? HandsCount / (double)cellsWithHands.Max(x => x.HitedHandsCount) : 1;
        }
    }
}
