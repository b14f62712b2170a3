/*
 * Draws chip heaps as bitmap DrawingVisuals held in its own visual collection. It exposes them to
 * WPF through VisualChildrenCount and GetVisualChild. A change to Chips or ChipWidth rebuilds
 * every visual and resizes the element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Common;

namespace ZenreVex.Replayer.Chips
{
    public class ChipsView : FrameworkElement
    {
        VisualCollection _chipsCollection;
        /// <summary>
        /// Static, so all views share images loaded by file name.
        /// </summary>
        public static BitmapCache ChipBitmapCache = new BitmapCache();

        public static readonly DependencyProperty ChipWidthProperty = DependencyProperty.Register(nameof(ChipWidth), typeof(double), typeof(ChipsView),
                   new FrameworkPropertyMetadata(10d, OnChipsWidthChanged));

        public double ChipWidth
        {
            get { return (double)GetValue(ChipWidthProperty); }
            set { SetValue(ChipWidthProperty, value); }
        }

        static void OnChipsWidthChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var chipsView = (ChipsView)o;
            // Width changes only rebuild when there are heaps to lay out.
            if (chipsView.Chips != null && chipsView.Chips.Count > 0)
            {
                chipsView.UpdateChipsAmount(chipsView.Chips);
            }
        }
        public static readonly DependencyProperty ChipsProperty = DependencyProperty.Register(nameof(Chips), typeof(List<List<ReplayerChip>>), typeof(ChipsView),
                   new PropertyMetadata(null, OnChipsChanged));

        public List<List<ReplayerChip>> Chips
        {
            get { return (List<List<ReplayerChip>>)GetValue(ChipsProperty); }
            set { SetValue(ChipsProperty, value); }
        }

        static void OnChipsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            o.Cast<ChipsView>().UpdateChipsAmount((List<List<ReplayerChip>>)e.NewValue);
        }

        public void UpdateChipsAmount(List<List<ReplayerChip>> chips)
        {
            // The collection is created on the first update with this element as parent; later
            // updates clear it and refill it.
            if (_chipsCollection == null)
            {
                _chipsCollection = new VisualCollection(this);
            }
            else
            {
                _chipsCollection.Clear();
            }

            if (chips == null)
                return;

            // Each heap takes one chip width plus a 2-unit gap between neighbours, for example 3
            // heaps at width 10 gives 30 + 4 = 34.
            Width = ChipWidth * chips.Count + (chips.Count > 1 ? 2 * (chips.Count - 1) : 0);
            // Height is one chip, and stacked chips are drawn at negative y above the element's
            // bounds.
            Height = ChipWidth;

            for (int heapId = 0; heapId < chips.Count; heapId++)
            {
                var heap = chips[heapId];
                for (int chipId = 0; chipId < heap.Count; chipId++)
                {
                    var chip = heap[chipId];
                    var v = new DrawingVisual();
                    using (DrawingContext visual = v.RenderOpen())
                    {
                        // Chip i of a heap moves up by ChipWidth times the ratio for each step; at
                        // width 10, index 2 sits at about y -3.68. Every heap after the first is
                        // shifted right by HeapsHorizontalOffset.
                        visual.DrawImage(ChipBitmapCache.GetBitmap(chip.FileName),
                            new Rect(ChipWidth * heapId + (heapId == 0 ? 0 : HeapsHorizontalOffset), -ChipWidth * ChipVerticalShiftToHeightRatio * chipId, ChipWidth, ChipWidth));
                    }
                    _chipsCollection.Add(v);
                }
            }
        }
        public const double ChipVerticalShiftToHeightRatio = 0.18421052631578946;
        public const double HeapsHorizontalOffset = 2d;

        protected override int VisualChildrenCount => (_chipsCollection == null ? 0 : _chipsCollection.Count);

        protected override Visual GetVisualChild(int index)
        {
            // There are no children until the first update creates the collection.
            if (_chipsCollection == null)
                return null;
            if (index < 0 || index >= _chipsCollection.Count)
            {
                throw new ArgumentOutOfRangeException();
            }
            return _chipsCollection[index];
        }
    }
}
