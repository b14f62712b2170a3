/*
 * Attached properties that fade elements in and out instead of switching Visibility at once.
 * Setting the attached Visibility runs OnVisibilityChanged. Showing sets Opacity to 0, makes the
 * element visible and calls AnimateOpacity toward 1. Hiding calls AnimateOpacity toward 0 and
 * applies Collapsed or Hidden only when that finishes. AnimationDurationMs (default 200) is passed
 * as the fade length, UnhideDelayMs holds back a fade-in, and VisibilityGroup lets a shown element
 * wait for a sibling's fade. Elements that are not loaded get the new Visibility at once, with no
 * animation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Common
{
    public class HidingHelper
    {
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.RegisterAttached(
            "Visibility",
            typeof(Visibility),
            typeof(HidingHelper),
            new PropertyMetadata(Visibility.Visible, OnVisibilityChanged));

        public static Visibility GetVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(VisibilityProperty);
        }

        public static void SetVisibility(DependencyObject obj, Visibility value)
        {
            obj.SetValue(VisibilityProperty, value);
        }

        public static readonly DependencyProperty AnimationDurationMsProperty =
            DependencyProperty.RegisterAttached("AnimationDurationMs", typeof(int), typeof(HidingHelper),
                new PropertyMetadata(200));

        public static int GetAnimationDurationMs(DependencyObject obj)
        {
            return (int)obj.GetValue(AnimationDurationMsProperty);
        }

        public static void SetAnimationDurationMs(DependencyObject obj, int value)
        {
            obj.SetValue(AnimationDurationMsProperty, value);
        }

        /// <summary>
        /// Children of one Panel that share this string form a group, and a member being shown
        /// waits for a group member's fade duration.
        /// </summary>
        public static readonly DependencyProperty VisibilityGroupProperty
            = DependencyProperty.RegisterAttached("VisibilityGroup", typeof(string), typeof(HidingHelper),
                new PropertyMetadata(null));

        public static string GetVisibilityGroup(DependencyObject obj)
        {
            return (string)obj.GetValue(VisibilityGroupProperty);
        }

        public static void SetVisibilityGroup(DependencyObject obj, string value)
        {
            obj.SetValue(VisibilityGroupProperty, value);
        }

        /// <summary>
        /// Minimum wait before a fade-in starts; a larger group delay takes its place.
        /// </summary>
        public static readonly DependencyProperty UnhideDelayMsProperty
            = DependencyProperty.RegisterAttached("UnhideDelayMs", typeof(int), typeof(HidingHelper),
                new PropertyMetadata(0));

        public static int GetUnhideDelayMs(DependencyObject obj)
        {
            return (int)obj.GetValue(UnhideDelayMsProperty);
        }

        public static void SetUnhideDelayMs(DependencyObject obj, int value)
        {
            obj.SetValue(UnhideDelayMsProperty, value);
        }

        private static void OnVisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var el = (FrameworkElement)d;

            if (e.NewValue == e.OldValue)
                return;

            if ((Visibility)e.NewValue == Visibility.Visible) //show
            {
                // An element that is not loaded yet is shown at once, with no fade.
                if (el.IsLoaded == false)
                {
                    el.Visibility = Visibility.Visible;
                    return;
                }

                var delay = 0;

                // The delay is the AnimationDurationMs of the first child in the parent Panel
                // whose group matches, and that child can be the element itself; e.g. group "A"
                // children at 300 ms then 200 ms give 300.
                if (GetVisibilityGroup(el) != null && el.FindParent<Panel>() != null)
                {
                    foreach (UIElement e1 in el.FindParent<Panel>().Children)
                    {
                        if (GetVisibilityGroup(e1) == GetVisibilityGroup(el))
                        {
                            delay = GetAnimationDurationMs(e1);
                            break;
                        }
                    }
                }

                // Example: a group delay of 200 and an UnhideDelayMs of 500 give a 500 ms wait
                // before the fade-in.
                delay = Math.Max(delay, GetUnhideDelayMs(d));

                // Opacity is zeroed before the element becomes visible, so it does not appear at
                // full opacity before the fade starts.
                el.Opacity = 0;
                el.Visibility = Visibility.Visible;
                el.AnimateOpacity(1,
                    GetAnimationDurationMs(d),
                    new ExponentialEase { EasingMode = EasingMode.EaseOut },
                    FillBehavior.HoldEnd, () =>
                    {
                        // The completion callback sets Visible again only if the attached value is
                        // still Visible.
                        if (GetVisibility(el) == Visibility.Visible)
                            el.Visibility = Visibility.Visible;
                    }, delay);
            }
            else
            {
                // Only Collapsed and Hidden are handled; the real Visibility stays as it is during
                // the fade-out and is switched when it ends.
                if ((Visibility)e.NewValue == Visibility.Collapsed || (Visibility)e.NewValue == Visibility.Hidden)
                {
                    if (el.IsLoaded == false)
                    {
                        el.Visibility = (Visibility)e.NewValue;
                        return;
                    }

                    // An element that is already transparent has nothing to fade, so the new state
                    // is applied at once.
                    if (el.Opacity == 0)
                    {
                        el.Visibility = (Visibility)e.NewValue;
                        return;
                    }

                    el.AnimateOpacity(0,
                        GetAnimationDurationMs(d),
                        new ExponentialEase { EasingMode = EasingMode.EaseIn },
                        FillBehavior.HoldEnd, () =>
                        {
                            // The final state is applied only if the attached value still equals
                            // the one requested, so a show requested during the fade-out keeps the
                            // element visible.
                            if (GetVisibility(el) == (Visibility)e.NewValue)
                                el.Visibility = (Visibility)e.NewValue;
                        }, 0);
                }
            }
        }
    }
}
