/*
 * Holds the text shown in a stats cell, with its font options, color ranges, alignment and
 * optional popup assignment, all serialized by protobuf. Two subclasses are registered with
 * protobuf under include numbers 100 and 101. FontOptions reads through the templatable font
 * options; setting it creates them if missing and stores a custom value. GetFiltersToImport
 * reports the color-range dependency id and the filters of an assigned popup not yet imported.
 */
using System.Collections.Generic;
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	[ProtoInclude(100, typeof(NicknameCellContent))]
	[ProtoInclude(101, typeof(CashWinRateCellContent))]

	public class TextCellContent : ProtoObject, IHasFontOptions, IHasTemplatableFontOptions, IPopupAssignable, IAlignable, IHasFiltersToImport, IHasIsDefault
	{
		private string _text;
		private Templatable<FontOptions> _templatableFontOptions;
		private List<ColorRange> _colorRanges;
		private int _colorRangesDependacyId;
		private HorizontalAlignment _horizontalAlignment;
		/// <summary>
		/// Vertical alignment starts at Center, while horizontal alignment keeps the enum's zero
		/// value, Left.
		/// </summary>
		private VerticalAlignment _verticalAlignment = VerticalAlignment.Center;
		private int _assignedPopupId;
		private bool _isPopupAssigned;

		[ProtoMember(1)]
		public string Text
		{
			get => _text;
			set => _text = value;
		}

		[ProtoMember(2)]
		public Templatable<FontOptions> TemplatableFontOptions
		{
			get => _templatableFontOptions;
			set => _templatableFontOptions = value;
		}

		[ProtoMember(3)]
		public List<ColorRange> ColorRanges
		{
			get => _colorRanges;
			set => _colorRanges = value;
		}

		[ProtoMember(4)]
		public int ColorRangesDependancyId
		{
			get => _colorRangesDependacyId;
			set => _colorRangesDependacyId = value;
		}

		/// <summary>
		/// IsRequired makes protobuf write the value even when it is the zero default, so Left
		/// survives a round trip.
		/// </summary>
		[ProtoMember(5, IsRequired = true)]
		public HorizontalAlignment HorizontalAlignment
		{
			get => _horizontalAlignment;
			set => _horizontalAlignment = value;
		}

		/// <summary>
		/// Without IsRequired, a stored Top, the zero value, would be omitted and read back as the
		/// Center initializer.
		/// </summary>
		[ProtoMember(6, IsRequired = true)]
		public VerticalAlignment VerticalAlignment
		{
			get => _verticalAlignment;
			set => _verticalAlignment = value;
		}

		[ProtoMember(7)]
		public int AssignedPopupId
		{
			get => _assignedPopupId;
			set => _assignedPopupId = value;
		}

		[ProtoMember(8)]
		public bool IsPopupAssigned
		{
			get => _isPopupAssigned;
			set => _isPopupAssigned = value;
		}

		[CompareIgnore]
		public FontOptions FontOptions
		{
			get => TemplatableFontOptions?.Value;
			// Setting creates the templatable wrapper on first use, then stores the value as a
			// custom value.
			set => (TemplatableFontOptions ?? (TemplatableFontOptions = new Templatable<FontOptions>())).SetCustomValue(value);
		}

		public TextCellContent()
		{
		}

		public TextCellContent(string text)
		{
			Text = text;
		}

		public override string ToString()
		{
			return Text;
		}

		public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
		{
			// A positive dependency id is yielded even if it is already in importedItemdsIds. Only
			// the popup branch checks that set before asking FiltersToImportHelper for the popup's
			// filters.
			if (ColorRangesDependancyId > 0)
			{
				yield return ColorRangesDependancyId;
			}

			if (IsPopupAssigned && AssignedPopupId != 0 && !importedItemdsIds.Contains(AssignedPopupId))
			{
				foreach (var filterId in FiltersToImportHelper.GetFiltersToImportFromAssignedPopup(AssignedPopupId, importedItemdsIds))
				{
					yield return filterId;
				}
			}
		}

		/// <summary>
		/// The base test ignores font, colors, alignment and popup, and subclasses may override it.
		/// </summary>
		public virtual bool IsDefault() =>
			string.IsNullOrEmpty(Text);
	}
}
