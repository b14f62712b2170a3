/*
 * Starts WPF animations on a dependency property of an element, with an optional callback that
 * runs when the animation completes. AnimateDouble and AnimateOpacity both build a DoubleAnimation
 * from millisecond values. They hand it to Animate, which attaches the callback before calling
 * BeginAnimation.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Common
{
    public static class AnimationExtensions
    {
        public static void Animate(this UIElement el, DependencyProperty dp, AnimationTimeline anim, Action onCompleted = null)
        {
            // The handler is added to the given timeline object itself, so each call that passes
            // the same timeline adds one more handler to it.
            if (onCompleted != null)
                anim.Completed += (s, e) => onCompleted();
            el.BeginAnimation(dp, anim);
        }

        public static void AnimateDouble(this UIElement el, DependencyProperty dp, double from, double to, int DurationMs,
            Action onCompleted = null,
            IEasingFunction easingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd, int delayMs = 0)
        {
            // Both From and To are set, so the property jumps to from when the animation begins.
            // With the default HoldEnd, it keeps the to value after the animation ends.
            el.Animate(dp, new DoubleAnimation
            {
                From = from,
                To = to,
                Duration = TimeSpan.FromMilliseconds(DurationMs),
                EasingFunction = easingFunction,
                FillBehavior = fillBehavior,
                BeginTime = TimeSpan.FromMilliseconds(delayMs),
            }, onCompleted);
        }

        public static void AnimateOpacity(this UIElement el, double to, int durationMs,
            IEasingFunction easingFunction = null, FillBehavior fillBehavior = FillBehavior.HoldEnd, Action onCompleted = null, int delayMs = 0)
        {
            // Without a From value, opacity animates from the element's current value to the
            // target. delayMs becomes BeginTime, so 200 delays the start by 0.2 seconds.
            el.Animate(UIElement.OpacityProperty, new DoubleAnimation(to, TimeSpan.FromMilliseconds(durationMs), fillBehavior)
            {
                EasingFunction = easingFunction,
                BeginTime = TimeSpan.FromMilliseconds(delayMs),
            }, onCompleted);
        }
    }
}
