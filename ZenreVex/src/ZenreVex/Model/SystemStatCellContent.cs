using System.Collections.Generic;
using System.Windows;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// A value the program computes itself (stack sizes, blinds vs steal) rather than a filter.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(100, typeof(StacksizeCellContent))]
    [ProtoInclude(101, typeof(EffStacksizeCellContent))]
    [ProtoInclude(102, typeof(EffStacksizeVsHeroCellContent))]
    [ProtoInclude(103, typeof(BlindsVsStealCellContent))]
    public class SystemStatCellContent : ProtoObject, IAlignable, IHasFontOptions, IHasTemplatableFontOptions
    {
        [ProtoMember(1)]
        public Templatable<FontOptions> TemplatableFontOptions { get; set; }

        [ProtoMember(2)]
        public List<ColorRange> ColorRanges { get; set; }

        [ProtoMember(3)]
        public int ColorRangesDependancyId { get; set; }

        [ProtoMember(4, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        [ProtoMember(5, IsRequired = true)]
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;

        public FontOptions FontOptions
        {
            get => TemplatableFontOptions?.Value;
            set => (TemplatableFontOptions ?? (TemplatableFontOptions = new Templatable<FontOptions>())).SetCustomValue(value);
        }
    }
}
