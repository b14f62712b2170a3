/*
 * Models one cell of a 13×13 preflop hand diagram. The constructor turns the cell number into row
 * and column, then decides whether the cell shows raise hands, call hands or both. It picks each
 * color from configured ranges by comparing the hand count with its expected share. GetRootView
 * creates a square Grid sized to one thirteenth of the diagram edge. PopulateRootView fills that
 * Grid with either one colored rectangle or two triangles, plus optional hand counts.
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
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public class PreflopDiagramCellViewLogical : FrameworkElementLogical
    {
        private readonly PreflopDiagramSize m_Size;
        /// <summary>
        /// These are the fallback colors when no configured range contains the ratio.
        /// </summary>
        private const string m_strRedColorName = "Red";
        private const string m_strPinkColorName = "Pink";

        public bool IsDoubleCell;
        public bool IsRaiseOnlyCell;
        public bool IsCallOnlyCell;
        public string CallColor;
        public string RaiseColor;
        private double m_dblCellSize;
        public string CallOppsBrush;
        public string RaiseOppsBrush;
        public double OppsFontSize;
        public string CallOppsString;
        public string RaiseOppsString;
        public double RaiseOppsFontSize;
        public double CallOppsFontSize;

        private List<int> m_RaiseHands;

        public List<int> RaiseHands
        {
            get => m_RaiseHands;
            set => m_RaiseHands = value;
        }

        private List<int> m_CallHands;

        public List<int> CallHands
        {
            get => m_CallHands;
            set => m_CallHands = value;
        }
        
        private NicknameRoom m_Player;

        public NicknameRoom Player
        {
            get => m_Player;
            set => m_Player = value;
        }

        public PreflopDiagramCellViewLogical(byte cellNmb, List<int> raiseHands, List<int> callHands, double avgCallHandsCount, double avgRaiseHandsCount, 
            bool isRaiseFilter, NicknameRoom player, bool allowDoubleDigram, PreflopDiagramSize size)
        {
            m_Size = size;
          
            RaiseHands = raiseHands;
            CallHands = callHands;
            Player = player;
            // Example: cellNmb 27 gives Column 1 and Row 2.
            Column = cellNmb % 13;
            Row = cellNmb / 13;
            m_dblCellSize = size.Edge / 13.0;

            // Exactly one mode flag is set. When double diagrams are allowed, two non-empty lists
            // give a double cell, an empty call list gives raise-only (even when both are empty),
            // and otherwise the cell is call-only. When they are not allowed, isRaiseFilter alone
            // decides.
            if (CallHands.Count > 0 && RaiseHands.Count > 0 && allowDoubleDigram)
            {
                IsDoubleCell = true;
            }
            else if (allowDoubleDigram && CallHands.Count == 0)
            {
                IsRaiseOnlyCell = true;
            }
            else if (allowDoubleDigram && RaiseHands.Count == 0)
            {
                IsCallOnlyCell = true;
            }
            else if (!allowDoubleDigram && isRaiseFilter)
            {
                IsRaiseOnlyCell = true;
            }
            else if (!allowDoubleDigram && !isRaiseFilter)
            {
                IsCallOnlyCell = true;
            }

            // The ratio is count / weight / average. For example, 6 raise hands with weight 4 and
            // average 1.5 give 1.0. The first range containing that value, within a 0.00001
            // tolerance, supplies the color.
            var weight = PreflopDiagramHelper.GetCellWeight(cellNmb);
            if (IsDoubleCell || IsRaiseOnlyCell)
            {
                var range = ConfigPreflopDiagram.Instance.RaiseColorRanges.FirstOrDefault(x => x.Range.Contains((double) RaiseHands.Count / weight / avgRaiseHandsCount, 0.00001));
                RaiseColor = range == null ? m_strRedColorName : range.Color;
            }

            if (IsDoubleCell || IsCallOnlyCell)
            {
                var range = ConfigPreflopDiagram.Instance.CallColorRanges.FirstOrDefault(x => x.Range.Contains((double) CallHands.Count / weight / avgCallHandsCount, 0.00001));
                CallColor = range == null ? m_strPinkColorName : range.Color;
            }
        }

        public override FrameworkElement GetRootView()
        {
            // A double cell clips to its bounds because its ellipse has a negative margin and
            // would otherwise draw past the cell edge.
            if (IsDoubleCell)
            {
                var grid = new Grid {Width = m_dblCellSize, Height = m_dblCellSize, ClipToBounds = true};
                return grid;
            }
            else
            {
                var grid = new Grid {Width = m_dblCellSize, Height = m_dblCellSize};
                return grid;
            }
        }

        public override void PopulateRootView(FrameworkElement rootView)
        {
            var panel = (Panel)rootView;
            if (IsRaiseOnlyCell)
            {
                panel.Children.Add(new Rectangle {Fill = RaiseColor.ToBrush(), StrokeThickness = 0, Width = m_dblCellSize, Height = m_dblCellSize});
                if (m_Size.ShowHandsCounts)
                {
                    panel.Children.Add(CreateSumGridTextBlock(RaiseHands.Count, RaiseColor));
                }
            }
            else if (IsCallOnlyCell)
            {
                panel.Children.Add(new Rectangle {Fill = CallColor.ToBrush(), StrokeThickness = 0, Width = m_dblCellSize, Height = m_dblCellSize});
                if (m_Size.ShowHandsCounts)
                {
                    panel.Children.Add(CreateSumGridTextBlock(CallHands.Count, CallColor));
                }
            }
            else // two digram
            {
                // The two columns split the cell into halves. The triangles span the cell, and the
                // ellipse and call count are placed in the left column.
                var grid = (Grid) panel;
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                var brushCall = CallColor.ToBrush();
                panel.Children.Add(PrimitivesHelper.CreateTriangleDown(m_Size.Edge / 13.0, RaiseColor.ToBrush()).SetGridSpan(2, 1));
                panel.Children.Add(PrimitivesHelper.CreateTriangleUp(m_Size.Edge / 13.0, brushCall).SetGridSpan(2, 1));

                if (m_Size.ShowHandsCounts)
                {
                    // The ellipse is 1.2 times half a cell. For a 20-unit cell it is 12 units, set
                    // in the bottom-left corner and nudged outward by the -2 margin.
                    var size = m_dblCellSize / 2 * 1.2;
                    panel.Children.Add(new Ellipse
                    {
                        Width = size,
                        Height = size,
                        Fill = brushCall,
                        StrokeThickness = 0,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Bottom,
                        Margin = new Thickness(-2, 0, 0, -2),
                    }.SetRowAndColumn(1, 0));
                }

                if (m_Size.ShowHandsCounts)
                {
                    panel.Children.Add(CreateSumGridTextBlock(RaiseHands.Count, RaiseColor));
                    panel.Children.Add(CreateSumGridTextBlock(CallHands.Count, CallColor).SetRowAndColumn(1, 0));
                }
            }
        }

        /// <summary>
        /// The count text is 11pt Arial at the bottom center, in a brush that contrasts with the
        /// given cell color.
        /// </summary>
        private TextBlock CreateSumGridTextBlock(int diagramHands, string color)
        {
            return new TextBlock
            {
                FontSize = 11, 
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 0, 0, 3),
                FontFamily = FontProvider.Arial,
                Foreground = color.ToContrastBrush(),
                Text = diagramHands.ToString()
            };
        }
    }
}
