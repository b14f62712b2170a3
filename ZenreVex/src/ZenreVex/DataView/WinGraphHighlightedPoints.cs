/*
 * Draws a small filled dot for each visible series at the single highlighted graph point. It uses
 * the same point type and visibility flags as WinGraphLines. Each of the five properties
 * registered with AffectsRender makes WPF rerun OnRender when it changes, so moving the highlight
 * redraws the dots.
 */
using System.Windows;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
	public class WinGraphHighlightedPoints : FrameworkElement
	{
		#region Static elements

		/// <summary>
		/// Nullable so that null means no highlight. AffectsRender makes WPF call OnRender again
		/// whenever a new point is set, including a reset to null, which clears the dots.
		/// </summary>
		public static readonly DependencyProperty HighlightedPointProperty = DependencyProperty.Register(
			"HighlightedPoint",
			typeof(WinGraphPoint?),
			typeof(WinGraphHighlightedPoints),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(
			"Foreground",
			typeof(Brush),
			typeof(WinGraphHighlightedPoints),
			new PropertyMetadata(default(Brush)));

		/// <summary>
		/// The four visibility flags default to true, so every series gets a dot unless a binding
		/// turns one off.
		/// </summary>
		public static readonly DependencyProperty IsNetWonVisibleProperty = DependencyProperty.Register(
			"IsNetWonVisible",
			typeof(bool),
			typeof(WinGraphHighlightedPoints),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty IsAllinEvVisibleProperty = DependencyProperty.Register(
			"IsAllinEvVisible",
			typeof(bool),
			typeof(WinGraphHighlightedPoints),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty IsWonAtSdVisibleProperty = DependencyProperty.Register(
			"IsWonAtSdVisible",
			typeof(bool),
			typeof(WinGraphHighlightedPoints),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty IsWonWithoutSdVisibleProperty = DependencyProperty.Register(
			"IsWonWithoutSdVisible",
			typeof(bool),
			typeof(WinGraphHighlightedPoints),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

		#endregion

		#region Properties

		public WinGraphPoint? HighlightedPoint
		{
			get => (WinGraphPoint?) GetValue(HighlightedPointProperty);
			set => SetValue(HighlightedPointProperty, value);
		}

		public Brush Foreground
		{
			get => (Brush) GetValue(ForegroundProperty);
			set => SetValue(ForegroundProperty, value);
		}

		public bool IsNetWonVisible
		{
			get => (bool) GetValue(IsNetWonVisibleProperty);
			set => SetValue(IsNetWonVisibleProperty, value);
		}

		public bool IsAllinEvVisible
		{
			get => (bool) GetValue(IsAllinEvVisibleProperty);
			set => SetValue(IsAllinEvVisibleProperty, value);
		}

		public bool IsWonAtSdVisible
		{
			get => (bool) GetValue(IsWonAtSdVisibleProperty);
			set => SetValue(IsWonAtSdVisibleProperty, value);
		}

		public bool IsWonWithoutSdVisible
		{
			get => (bool) GetValue(IsWonWithoutSdVisibleProperty);
			set => SetValue(IsWonWithoutSdVisibleProperty, value);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Every dot takes its X from the highlighted point and one of the point's four values as
		/// Y. Both go through the Scale extension with the current RenderSize, which is the same
		/// mapping WinGraphLines applies to its line ends.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext)
		{
			// With no highlighted point nothing is drawn, and the element stays empty.
			if (HighlightedPoint.HasValue)
			{
				if (IsNetWonVisible)
				{
					// The dot is filled with Foreground and has no outline pen. A radius of 2.5 on
					// both axes gives a 5-unit circle.
					drawingContext.DrawEllipse(Foreground, null, new Point(HighlightedPoint.Value.X, HighlightedPoint.Value.AmountWon).Scale(RenderSize.Width, RenderSize.Height), 2.5, 2.5);
				}

				if (IsAllinEvVisible)
				{
					drawingContext.DrawEllipse(Foreground, null, new Point(HighlightedPoint.Value.X, HighlightedPoint.Value.AllinEv).Scale(RenderSize.Width, RenderSize.Height), 2.5, 2.5);
				}

				if (IsWonAtSdVisible)
				{
					drawingContext.DrawEllipse(Foreground, null, new Point(HighlightedPoint.Value.X, HighlightedPoint.Value.AmountWonAtSd).Scale(RenderSize.Width, RenderSize.Height), 2.5, 2.5);
				}

				if (IsWonWithoutSdVisible)
				{
					drawingContext.DrawEllipse(Foreground, null, new Point(HighlightedPoint.Value.X, HighlightedPoint.Value.AmountWonWithoutSd).Scale(RenderSize.Width, RenderSize.Height), 2.5, 2.5);
				}
			}
		}

		#endregion
	}
}
