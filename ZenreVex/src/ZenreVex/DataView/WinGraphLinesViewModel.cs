/*
 * Holds the points and series visibility for a win graph and picks which point to highlight from a
 * horizontal position between 0 and 1. Only HighlightedPoint raises PropertyChanged; the other
 * properties are plain fields filled by the constructor.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenreVex.DataView
{
	public class WinGraphLinesViewModel : ObservableObject
	{
		#region Members

		private List<WinGraphPoint> _points;
		private bool _isNetWonVisible;
		private bool _isAllinEvVisible;
		private bool _isWonAtSdVisible;
		private bool _isWonWithoutSdVisible;
		private WinGraphPoint? _highlightedPoint;

		#endregion

		#region Properties

		public List<WinGraphPoint> Points
		{
			get => _points;
			set => _points = value;
		}

		public bool IsNetWonVisible
		{
			get => _isNetWonVisible;
			set => _isNetWonVisible = value;
		}

		public bool IsAllinEvVisible
		{
			get => _isAllinEvVisible;
			set => _isAllinEvVisible = value;
		}

		public bool IsWonAtSdVisible
		{
			get => _isWonAtSdVisible;
			set => _isWonAtSdVisible = value;
		}

		public bool IsWonWithoutSdVisible
		{
			get => _isWonWithoutSdVisible;
			set => _isWonWithoutSdVisible = value;
		}

		#endregion

		#region Constructor

		public WinGraphLinesViewModel(List<WinGraphPoint> points, bool isNetWonVisible, bool isAllinEvVisible, bool isWonAtSdVisible, bool isWonWithoutSdVisible)
		{
			Points = points;
			IsNetWonVisible = isNetWonVisible;
			IsAllinEvVisible = isAllinEvVisible;
			IsWonAtSdVisible = isWonAtSdVisible;
			IsWonWithoutSdVisible = isWonWithoutSdVisible;
		}

		#endregion

		#region Highlight

		public WinGraphPoint? HighlightedPoint
		{
			get => _highlightedPoint;
			set
			{
				_highlightedPoint = value;
				RaisePropertyChanged(nameof(HighlightedPoint));
			}
		}

		/// <summary>
		/// A value at or below 0 picks the first point and a value at or above 1 picks the last. A
		/// single-point list picks its only point for any value.
		/// </summary>
		public void HighlightPoint(double pointX)
		{
			if (Points.Count == 0)
			{
				return;
			}

			if (Points.Count == 1 || pointX <= 0)
			{
				HighlightedPoint = Points[0];
				return;
			}

			if (pointX >= 1)
			{
				HighlightedPoint = Points.Last();
				return;
			}

			// Walks forward while the distance to pointX keeps falling and returns the previous
			// point at the first rise, which relies on the points being ordered by X. For example,
			// with X values 0, 0.25, 0.5, 0.75 and 1 and pointX 0.4, the distances are 0.4, 0.15,
			// 0.1, then 0.35, so index 2 (X 0.5) wins. Only a strict rise stops the walk, so a tie
			// moves on to the later point.
			double minimalDistance = double.MaxValue;
			for (int i = 0; i < Points.Count; i++)
			{
				double distance = Math.Abs(Points[i].X - pointX);

				if (distance > minimalDistance)
				{
					HighlightedPoint = Points[i - 1];
					return;
				}

				minimalDistance = distance;
			}

			// This is reached when the distances never rise, which makes the last point the
			// nearest.
			HighlightedPoint = Points.Last();
		}

		public void UnhighlightPoint()
		{
			HighlightedPoint = null;
		}

		#endregion
	}
}
