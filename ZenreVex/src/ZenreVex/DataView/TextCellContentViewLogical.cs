/*
 * Renders a text cell as a TextBlock whose foreground can follow color ranges tied to a filter's
 * stat value. The constructor copies text, font and alignment. When the cell names a dependency
 * filter, has ranges, and the context is not IsLoaded, it applies the color once. It then
 * subscribes to changes of that filter, if the context provides a change source. Later changes
 * recolor the text and mark the view for update.
 */
using System;
using Common;
using ZenreVex.Common;
using Placeholders;

namespace ZenreVex.DataView
{
public class TextCellContentViewLogical : TextBlockLogical
{
    private readonly Model.TextCellContent textCellContent;
    protected readonly StatisticsViewData Data;
    protected readonly ViewState Context;
    protected double Opacity = 1;

    public TextCellContentViewLogical(Model.TextCellContent textCellContent, StatisticsViewData data, ViewState context)
    {
        this.textCellContent = textCellContent;
        Data = data;
        Context = context;
        Text = textCellContent.Text;
        // The font options are cloned so that recoloring this cell never changes the shared
        // template or the default options.
        FontOptions = (textCellContent.TemplatableFontOptions?.Value ?? Common.FontOptions.Default).Clone();
        VerticalAlignment = textCellContent.VerticalAlignment;
        HorizontalAlignment = textCellContent.HorizontalAlignment;

        if (textCellContent.ColorRangesDependancyId != default(int))
        {
            if (textCellContent.ColorRanges?.Count > 0 && !context.IsLoaded)
            {
                var dependancy = textCellContent.ColorRangesDependancyId.GetFilter();
                // Locked filters are used only when the context accepts their pack id.
                if (dependancy != null && (!dependancy.IsLocked || context.IsValidName(dependancy.PackId)))
                {
                    if (data.StatData != null)
                        FontOptions.Foreground = ColorRangesHelper.GetColor(textCellContent.ColorRanges, data.StatData.StatValueDouble()) ?? FontOptions.Foreground;

                    context.FiltersChanged?.Subscribe(textCellContent.ColorRangesDependancyId, data.PlayerAliasKey, data.GameTypeProfile.GameTypesRange, this, l => l.OnColorDependancyFilterDataChanged());
                }
            }
        }
    }

    public void OnColorDependancyFilterDataChanged()
    {
        // The view's own StatData takes precedence; otherwise the stat is looked up by the
        // dependency filter id.
        var statData = Data.StatData ?? Data.GameTypeStatData?.GetStatData(textCellContent.ColorRangesDependancyId);
        if (statData != null)
        {
            var foreground = ColorRangesHelper.GetColor(textCellContent.ColorRanges, statData.StatValueDouble()) ?? FontOptions.Foreground;
            // RequiresUpdate is set only on a real color change, which avoids needless redraws.
            if (foreground != FontOptions.Foreground)
            {
                RequiresUpdate = true;
                FontOptions.Foreground = foreground;
            }
        }
    }

    public override System.Windows.FrameworkElement GetRootView()
    {
        var rootView = base.GetRootView().Cast<System.Windows.Controls.TextBlock>();
        // A fixed line height equal to the font size, so line spacing does not vary with the
        // glyphs used.
        rootView.LineStackingStrategy = System.Windows.LineStackingStrategy.BlockLineHeight;
        rootView.LineHeight = FontOptions.FontSize;
        RootView = rootView;
        rootView.SetLogicalView(this);
        if (Opacity < 1)
            rootView.Opacity = Opacity;
        return rootView;
    }

    public override string ToString()
    {
        return Text;
    }
}
}
