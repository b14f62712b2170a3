/*
 * Static helpers for draggable HUD elements. EnableMoving hooks an element into MovingHelper, and
 * drag deltas become fractions of a frame rectangle. Elements that leave their parent Grid are
 * clamped back by changing their Margin, and ApplyShift turns fractions back into pixels.
 */
using Common;
using ZenreVex.Config;
using System;
using System.Windows;
using System.Windows.Controls;
using static Common.MovingHelper;

// ReSharper disable once CheckNamespace
namespace App.Hud.Display
{
	public class MovementBehavior
	{
		public static void EnableMoving(UIElement obj, MovedEventHandler func)
	{
		MovingHelper.SetEnabled(obj, true);
		MovingHelper.SetMoveByLeftMouse(obj, true);
		MovingHelper.SetMoveByRightMouse(obj, true);

		MovingHelper.SetContainerType(obj, ContainerTypes.None);
		// The lambda reads the lock setting when it is invoked, not when moving is enabled.
		MovingHelper.SetCondition(obj, () => !ConfigHudGeneral.I.IsHudLocked);
		MovingHelper.SetPublishBoolEventContinuosly(obj, true);
		MovingHelper.AddMovedHandler(obj, func);
	}

		public static Point NormalizePoint(Rect objr, Point obj)
	{
		return new Point(obj.X / objr.Width, obj.Y / objr.Height);
	}

		// === проверка overflow === //
		public static bool IsOutsideParent(FrameworkElement element)
		{
			Grid parent = element.FindParent<Grid>();
			if (parent == null)
			{
				throw new InvalidOperationException("Parent grid can't be null");
			}

			// The minus one lets an element touch the right or bottom edge exactly without
			// counting as outside.
			return element.Margin.Left < 0 ||
					element.Margin.Top < 0 ||
				   element.Margin.Left + element.ActualWidth - 1 > parent.ActualWidth ||
						   element.Margin.Top + element.ActualHeight - 1 > parent.ActualHeight;
		}

		public static Point ClampToParent(FrameworkElement obj, Rect objr)
	{
			Grid parent = obj.FindParent<Grid>();
			if (parent == null)
			{
				throw new InvalidOperationException("Parent grid can't be null");
			}

			Thickness origMargin = obj.Margin;

			// Only the left and top margins are kept, each held 2 pixels short of the far edge.
			// With a left margin of -30 and a 600-wide frame, left becomes 0 and the returned X is
			// 0.05.
			obj.Margin = new Thickness(
				Math.Min(parent.ActualWidth - obj.ActualWidth - 2, Math.Max(0, obj.Margin.Left)),
				Math.Min(parent.ActualHeight - obj.ActualHeight - 2, Math.Max(0, obj.Margin.Top)),
				0,
				0);

			return new Point(
				(obj.Margin.Left - origMargin.Left) / objr.Width,
				(obj.Margin.Top - origMargin.Top) / objr.Height);
		}


		public static void ApplyShift(FrameworkElement robj, Rect objr, Point adj)
	{
		robj?.ShiftMargin(
			objr.Width * adj.X,
			objr.Height * adj.Y);
	}
	}
}
