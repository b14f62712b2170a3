/*
 * Animates an element's background color, position and opacity. AnimateBackground fades a Control
 * or Border with a solid background to the target brush's color over 300 ms, and leaves other
 * elements unchanged. AnimateTranslate replaces the render transform and slides the element from
 * the start point to the end point with exponential easing. It reports completion through the
 * opacity animation, or from the horizontal slide when opacityTo is negative.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common;

namespace ZenreVex.Common
{
	public static class AnimationExtensions
	{
		public static void AnimateBackground(this UIElement el, Brush to, int durationMs = 300)
		{
			var animation = new ColorAnimation {To = (to.ConvertToColor()), Duration = TimeSpan.FromMilliseconds(300)};

			if (el is Control)
			{
				// Copying the color into a new brush lets the animation run on an unfrozen brush
				// that no other element shares.
				el.Cast<Control>().Background = new SolidColorBrush(el.Cast<Control>().Background.Cast<SolidColorBrush>().Color);
				el.Cast<Control>().Background.BeginAnimation(SolidColorBrush.ColorProperty, animation);
			}
			else if (el is Border)
			{
				el.Cast<Border>().Background = new SolidColorBrush(el.Cast<Border>().Background.Cast<SolidColorBrush>().Color);
				el.Cast<Border>().Background.BeginAnimation(SolidColorBrush.ColorProperty, animation);
			}
		}

		public static void AnimateTranslate(this UIElement view, double fromX, double fromY, double toX, double toY,
			EasingMode easeX, EasingMode easeY, double opacityTo, Action onCompleted,
			int durationMs = 200, bool keepOpacity = true, int delayMs = 0, int opacityAnimDelay = 0)
		{
			var transform = new TranslateTransform(fromX, fromY);
			view.RenderTransform = transform;

			var xAnim = new DoubleAnimation
			{
				To = toX,
				Duration = TimeSpan.FromMilliseconds(durationMs),
				EasingFunction = new ExponentialEase {EasingMode = easeX},
				BeginTime = TimeSpan.FromMilliseconds(delayMs)
			};

			var yAnim = new DoubleAnimation
			{
				To = toY,
				Duration = TimeSpan.FromMilliseconds(durationMs),
				EasingFunction = new ExponentialEase {EasingMode = easeY},
				BeginTime = TimeSpan.FromMilliseconds(delayMs)
			};

			// A negative opacityTo, such as -1, means no opacity animation runs, so completion is
			// tied to the X slide instead.
			if (onCompleted != null && opacityTo < 0)
				xAnim.Completed += (s, e) => onCompleted();

			transform.BeginAnimation(TranslateTransform.XProperty, xAnim);
			transform.BeginAnimation(TranslateTransform.YProperty, yAnim);

			if (opacityTo >= 0)
				view.AnimateOpacity(opacityTo, durationMs,
					new ExponentialEase
					{
						EasingMode = opacityTo.IsAlmostZero() ? EasingMode.EaseIn : EasingMode.EaseOut
					},
					keepOpacity ? FillBehavior.HoldEnd : FillBehavior.Stop,
					onCompleted,
					delayMs + opacityAnimDelay);
		}
	}
}
