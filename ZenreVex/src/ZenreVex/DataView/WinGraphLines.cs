/*
 * Draws up to four line series for a list of WinGraphPoint values, with one segment between each
 * pair of neighbouring points per series. All series share the point's X, but each reads a
 * different value for Y and has its own fixed-colour pen and visibility flag. All five dependency
 * properties request a redraw on change, so OnRender reruns when the list or a flag is replaced.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Common;

namespace ZenreVex.DataView
{
	public class WinGraphLines : FrameworkElement
	{
		#region Static elements

		/// <summary>
		/// A redraw is triggered only by assigning a different list. Adding to or editing the
		/// current list in place leaves the drawing as it was until something else causes a render.
		/// </summary>
		public static readonly DependencyProperty PointsProperty = DependencyProperty.Register(
			"Points",
			typeof(List<WinGraphPoint>),
			typeof(WinGraphLines),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty IsNetWonVisibleProperty = DependencyProperty.Register(
			"IsNetWonVisible",
			typeof(bool),
			typeof(WinGraphLines),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty IsAllinEvVisibleProperty = DependencyProperty.Register(
			"IsAllinEvVisible",
			typeof(bool),
			typeof(WinGraphLines),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty IsWonAtSdVisibleProperty = DependencyProperty.Register(
			"IsWonAtSdVisible",
			typeof(bool),
			typeof(WinGraphLines),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

		public static readonly DependencyProperty IsWonWithoutSdVisibleProperty = DependencyProperty.Register(
			"IsWonWithoutSdVisible",
			typeof(bool),
			typeof(WinGraphLines),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// These pens are shared by every instance and are created once in the static constructor.
		/// </summary>
		private static readonly Pen AmountWonPen;
		private static readonly Pen AllinEvPen;
		private static readonly Pen WonAtSdPen;
		private static readonly Pen WonWithoutSdPen;

		/// <summary>
		/// Builds each pen 2 units wide from a hex colour string via the ToBrush extension. Each
		/// pen is then frozen, so the shared pen can't be changed afterwards and WPF doesn't have
		/// to track it for changes.
		/// </summary>
		static WinGraphLines()
		{
			AmountWonPen = new Pen("#11bb73".ToBrush(), 2.0);
			AmountWonPen.Freeze();
			AllinEvPen = new Pen("#fdff51".ToBrush(), 2.0);
			AllinEvPen.Freeze();
			WonAtSdPen = new Pen("#3c9ff4".ToBrush(), 2.0);
			WonAtSdPen.Freeze();
			WonWithoutSdPen = new Pen("#e53e74".ToBrush(), 2.0);
			WonWithoutSdPen.Freeze();
		}

		#endregion

		#region Properties

		public List<WinGraphPoint> Points
		{
			get => (List<WinGraphPoint>) GetValue(PointsProperty);
			set => SetValue(PointsProperty, value);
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

		protected override void OnRender(DrawingContext drawingContext)
		{
			// A null or empty list draws nothing. A single point also draws nothing, because the
			// loop below starts at index 1 and needs a pair.
			if (Points == null || Points.Count == 0)
			{
				return;
			}

			// Each segment joins previousPoint to currentPoint, so five points give four segments
			// per visible series.
			WinGraphPoint previousPoint = Points[0];
			for (int i = 1; i < Points.Count; i++)
			{
				WinGraphPoint currentPoint = Points[i];

				if (IsAllinEvVisible)
				{
					drawingContext.DrawLine(AllinEvPen, new Point(previousPoint.X, previousPoint.AllinEv).Scale(RenderSize.Width, RenderSize.Height), new Point(currentPoint.X, currentPoint.AllinEv).Scale(RenderSize.Width, RenderSize.Height));
				}

				if (IsWonAtSdVisible)
				{
					drawingContext.DrawLine(WonAtSdPen, new Point(previousPoint.X, previousPoint.AmountWonAtSd).Scale(RenderSize.Width, RenderSize.Height), new Point(currentPoint.X, currentPoint.AmountWonAtSd).Scale(RenderSize.Width, RenderSize.Height));
				}

				if (IsWonWithoutSdVisible)
				{
					drawingContext.DrawLine(WonWithoutSdPen, new Point(previousPoint.X, previousPoint.AmountWonWithoutSd).Scale(RenderSize.Width, RenderSize.Height), new Point(currentPoint.X, currentPoint.AmountWonWithoutSd).Scale(RenderSize.Width, RenderSize.Height));
				}

				// The net-won segment is drawn last in each step, so where series overlap within a
				// step it is painted on top of the other three.
				if (IsNetWonVisible)
				{
					drawingContext.DrawLine(AmountWonPen, new Point(previousPoint.X, previousPoint.AmountWon).Scale(RenderSize.Width, RenderSize.Height), new Point(currentPoint.X, currentPoint.AmountWon).Scale(RenderSize.Width, RenderSize.Height));
				}

				previousPoint = currentPoint;
			}
		}

		#endregion
	}
}
