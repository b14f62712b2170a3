using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace MaterialBrataRo
{
    public static class AnimationExtensions
    {
        /// <summary>
        /// Fades the element's opacity from 'from' to 'to' over durationMs and returns the element,
        /// so a caller can animate and place it in one expression.
        /// </summary>
        public static T AnimateOpacity<T>(this T el, int durationMs, double from, double to,
            IEasingFunction easingFunction, FillBehavior fillBehavior) where T : UIElement
        {
            el.BeginAnimation(UIElement.OpacityProperty,
                new DoubleAnimation(from, to, TimeSpan.FromMilliseconds(durationMs), fillBehavior)
                {
                    EasingFunction = easingFunction
                });

            return el;
        }
    }
}
