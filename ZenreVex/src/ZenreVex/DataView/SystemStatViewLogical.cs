/*
 * Base for HUD stat cells shown as a single TextBlock. Subclasses provide the numeric value, the
 * display text and the tooltip name. The constructor checks its inputs and calls Update, which
 * stores the inputs, copies the font options, computes StatValueString and may recolor the text
 * from the cell's color ranges. GetRootView creates the TextBlock and fills it through
 * UpdateRootView. Because the constructor calls the abstract methods, subclass overrides run
 * before the subclass constructor body, so they must not rely on subclass fields.
 */
using System;
using System.Linq;
using dalbeRel;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using Placeholders;
using Common;

namespace ZenreVex.DataView
{
    public abstract class SystemStatViewLogical : FrameworkElementLogical
    {
        private SystemStatCellContent _statCellContent;
        protected StatisticsViewData Data;

        private ViewState _context;

        public FontOptions Font;
        public string StatValueString;


        public SystemStatViewLogical(SystemStatCellContent statCellContent, StatisticsViewData data,
            ViewState context)
        {
            if (statCellContent == null)
                throw new ArgumentNullException(nameof(statCellContent));

            if (context == null)
                throw new ArgumentNullException(nameof(context));

            _statCellContent = statCellContent;
            Data = data;
            _context = context;

            Update(statCellContent, data, context);
        }

        public abstract double? GetValue(StatisticsViewData data, ViewState context);

        public abstract string GetStatValueString(StatisticsViewData data, ViewState context);

        public void Update(SystemStatCellContent statCellContent, StatisticsViewData data,
            ViewState context)
        {
            _statCellContent = statCellContent;
            Data = data;
            _context = context;

            Font = (statCellContent.FontOptions ?? FontOptions.Default).Clone();
            StatValueString = GetStatValueString(data, context);

            if (statCellContent.ColorRanges != null && statCellContent.ColorRanges.Count > 0)
            {
                // A dependency id of 0 colors by this cell's own GetValue. A non-zero id colors by
                // that dependent stat's value, but only while the context is not loaded. While
                // loaded, only the first two ranges are used, so a dependency id of 5 with a
                // loaded context leaves the color unchanged. A null from GetColor keeps the font's
                // foreground.
                if ((statCellContent.ColorRangesDependancyId == 0 ||
                     !context.IsLoaded))
                    Font.Foreground =
                        ColorRangesHelper.GetColor(
                            context.IsLoaded
                                ? _statCellContent.ColorRanges.Take(2).ToList()
                                : _statCellContent.ColorRanges,
                            statCellContent.ColorRangesDependancyId == 0
                                ? GetValue(Data, _context)
                                : Data.GameTypeStatData?.GetStatData(statCellContent.ColorRangesDependancyId)
                                    ?.StatValueDouble()) ?? Font.Foreground;
            }
        }

        public override System.Windows.FrameworkElement UpdateRootView(System.Windows.FrameworkElement rootView)
        {
            System.Windows.Controls.TextBlock textBlock = (System.Windows.Controls.TextBlock) rootView;

            textBlock.Inlines.Clear();
            textBlock.Text = StatValueString;
            textBlock.WithFontOptions(Font);
            // With no foreground brush set, this falls back to the default color string; otherwise
            // it rebuilds the brush from the current brush's string form.
            textBlock.Foreground = (textBlock.Foreground?.ToString() ?? FontOptions.Default.Foreground).ToBrush();
            return textBlock;
        }

        public override System.Windows.FrameworkElement GetRootView()
        {
            System.Windows.Controls.TextBlock textBlock = new System.Windows.Controls.TextBlock();

            UpdateRootView(textBlock);

            // BlockLineHeight with a line height equal to the font size makes each line exactly
            // that tall, which removes the extra spacing WPF would otherwise add.
            textBlock.LineHeight = Font.FontSize;
            textBlock.LineStackingStrategy = System.Windows.LineStackingStrategy.BlockLineHeight;
            textBlock.ToolTip = StatName;

            return SetProperties(textBlock);
        }

        public abstract string StatName { get; }
    }
}
