/*
 * Builds the per-cell model for a 13-by-13 preflop grid. A flat index becomes a row and column,
 * and the raise and call hand lists decide whether the cell is drawn as raise only, call only or
 * split. Each shown action gets a fill color picked from configured ranges and, optionally, a
 * count label with its font size and brush. The diagram control reads these fields for drawing and
 * hit testing, and the geometry cache keys its shapes on Row, Column and DiagramSize.
 */
using Common;
using ZenreVex;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Placeholders
{
    public class PreflopCell
    {
        private const string DefaultRaiseColor = "White";
        private const string DefaultCallColor = "White";

        public List<int> RaiseHands;
        public List<int> CallHands;
        public NicknameRoom Room;
        public bool IsMixed;
        public bool IsRaiseOnly;
        public bool IsCallOnly;
        public string CallColor;
        public string RaiseColor;
        public string CallLabel;
        public string RaiseLabel;
        public string CallLabelBrush;
        public string RaiseLabelBrush;
        public double RaiseFontSize;
        public double CallFontSize;
        /// <summary>
        /// Null means both actions are shown together; true selects raise and false selects call,
        /// as GetHandCount and HasHands read it.
        /// </summary>
        private readonly bool? actionFilter;
        public int Column;
        public int Row;
        public PreflopDiagramSize DiagramSize;
        public double CellEdge;
        public bool HasHands;

        public bool? GetActionFilter() => this.actionFilter;
        public int GetCellNumber() => ZenreVex.DataView.PreflopDiagramHelper.GetCellNmb(this.Row, this.Column);

        /// <summary>
        /// With a filter, only the chosen list is counted; without one, both counts are added, and
        /// if either list is null the whole sum falls back to 0.
        /// </summary>
        public int GetHandCount() => this.GetActionFilter() != null ? (this.GetActionFilter().Value ? this.RaiseHands?.Count ?? 0 : this.CallHands?.Count ?? 0) : (this.RaiseHands?.Count + this.CallHands?.Count ?? 0);

        public PreflopCell(byte index, List<int> raiseHands, List<int> callHands, double callTotal, double raiseTotal, bool? actionFilter, NicknameRoom room, bool separateActions, PreflopDiagramSize diagramSize, ConfigPreflopDiagram config = null)
        {
            this.RaiseHands = raiseHands;
            this.CallHands = callHands;
            this.actionFilter = actionFilter;
            config = config ?? ConfigPreflopDiagram.Instance;
            this.DiagramSize = diagramSize;
            this.Room = room;

            // Row-major layout: index 27 gives column 1 and row 2.
            Column = index % 13;
            Row = index / 13;

            // Side length of one cell in diagram units, used by hit testing and by the geometry
            // cache.
            CellEdge = diagramSize.Edge / 13.0;

            // Every path sets exactly one of IsMixed, IsRaiseOnly and IsCallOnly. With no filter
            // and no separate actions, the cell counts as raise only even when it holds only
            // calls. Both lists must be non-null here, since Count is read directly.
            if (actionFilter == null)
            {
                if (!separateActions)
                    this.IsRaiseOnly = true;
                else if (this.CallHands.Count > 0 && this.RaiseHands.Count > 0)
                    this.IsMixed = true;
                else if (this.RaiseHands.Count == 0)
                    this.IsCallOnly = true;
                else if (this.CallHands.Count == 0)
                    this.IsRaiseOnly = true;

            }
            else if (this.CallHands.Count > 0 && this.RaiseHands.Count > 0 && separateActions)
                this.IsMixed = true;
            else if (separateActions && this.CallHands.Count == 0)
                this.IsRaiseOnly = true;
            else if (separateActions && this.RaiseHands.Count == 0)
                this.IsCallOnly = true;
            else if (!separateActions && actionFilter.Value)
                this.IsRaiseOnly = true;
            else if (!separateActions && !actionFilter.Value)
                this.IsCallOnly = true;

            var cellWeight = ZenreVex.DataView.PreflopDiagramHelper.GetCellWeight(index);

            if (this.IsMixed || this.IsRaiseOnly)
            {
                // The ratio is count divided by cell weight and by the raise total: 3 hands,
                // weight 6 and total 0.25 give 2.0. The first configured range accepting it within
                // 0.00001 wins; otherwise White is used.
                var raiseColorRange = config.RaiseColorRanges.FirstOrDefault(range => range.Range.Contains(this.RaiseHands.Count / (double)cellWeight / raiseTotal, 0.00001));

                this.RaiseColor = raiseColorRange != null ? raiseColorRange.Color : DefaultRaiseColor;

                if (diagramSize.ShowHandsCounts)
                {
                    this.RaiseLabel = FormatHandCount(this.RaiseHands.Count, this.IsMixed);
                    // Only a mixed cell with 100 or more raise hands uses the reduced font size.
                    this.RaiseFontSize = this.RaiseHands.Count < 100 || this.IsRaiseOnly ? this.DiagramSize.HandsCountFontSizeNormal : this.DiagramSize.HandsCountFontSizeReduced;
                    this.RaiseLabelBrush = this.RaiseColor.ToContrastBrushString();
                }
            }

            if (this.IsMixed || this.IsCallOnly)
            {
                var callColorRange = config.CallColorRanges.FirstOrDefault(range => range.Range.Contains(this.CallHands.Count/(double)cellWeight / callTotal, 0.00001));

                this.CallColor = callColorRange != null ? callColorRange.Color : DefaultCallColor;

                if (diagramSize.ShowHandsCounts)
                {
                    this.CallLabel = FormatHandCount(this.CallHands.Count, this.IsMixed);
                    this.CallFontSize = this.CallHands.Count < 100 || this.IsCallOnly ? this.DiagramSize.HandsCountFontSizeNormal : this.DiagramSize.HandsCountFontSizeReduced;
                    this.CallLabelBrush = this.CallColor.ToContrastBrushString();
                }
            }

            // With the call filter this checks the call list; with no filter or the raise filter
            // it checks only the raise list. A null list yields false.
            this.HasHands = actionFilter != null && !actionFilter.Value ? this.CallHands?.Count > 0 : this.RaiseHands?.Count > 0;
        }

        /// <summary>
        /// Mixed cells show ∞ from 1000 hands and single-action cells from 10000, so a mixed count
        /// of 1000 prints ∞ while a raise-only count of 1000 prints 1000.
        /// </summary>
        private string FormatHandCount(int count, bool isMixed) => isMixed && count >= 1000 || !isMixed && count >= 10000 ? "∞" : count.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Yields call hands before raise hands and skips a null list; the hit tester uses this
        /// when no action filter is set.
        /// </summary>
        public IEnumerable<int> EnumerateHands()
        {
            if (this.CallHands != null)
                foreach (int hand in this.CallHands)
                    yield return hand;
            if (this.RaiseHands != null)
                foreach (int hand in this.RaiseHands)
                    yield return hand;
        }
    }
}
