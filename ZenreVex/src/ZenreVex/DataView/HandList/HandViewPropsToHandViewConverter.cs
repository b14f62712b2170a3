/*
 * Markup converter that turns a hand-props binding value into a new hand view, and null into null.
 */
using System;
using System.Globalization;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView.HandList
{
	public class HandViewPropsToHandViewConverter : MarkupConverter
	{
		public bool DisplayDatePlayed { get; set; } = true;

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var handViewModel = (HandViewProps)value;

			// The cast above throws for a non-null value of another type, so only null reaches the
			// fallback.
			if (handViewModel != null)
			{
				return new HandView(handViewModel);
			}

			return null;
		}
	}
}
