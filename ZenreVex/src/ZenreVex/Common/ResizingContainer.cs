/*
 * Lets a templated control be resized by dragging the Thumb elements that sit directly in its
 * template's RootGrid, passing each drag's change and the thumb's alignments to a bound observer.
 * While a drag runs, the control gets a shadow effect and its visual parent is raised to z-index
 * 1; both are undone when the drag ends. Pointing at any thumb fades all thumbs in, and leaving
 * one fades them all out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Common;

namespace ZenreVex.Common
{
    public class ResizingContainer : Control
    {
        /// <summary>
        /// Receives drag start, delta and completion; when it is null, drags still show the shadow
        /// and z-index changes but report nothing.
        /// </summary>
        public static readonly DependencyProperty DragObserverProperty =
            DependencyProperty.Register("DragObserver", typeof(IDragObserverViewModel),
                                       typeof(ResizingContainer),
                                       new PropertyMetadata(null));

        public IDragObserverViewModel DragObserver
        {
            get { return (IDragObserverViewModel)GetValue(DragObserverProperty); }
            set { SetValue(DragObserverProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            foreach (var thumb in GetChildThumbs().NotNull())
            {
                // DragObserver is read each time the event fires, so setting it after the template
                // is applied still takes effect.
                thumb.DragDelta += (s, e) => DragObserver?.OnDragDelta(e.HorizontalChange, e.VerticalChange,
                                                                        (s as Thumb).HorizontalAlignment, (s as Thumb).VerticalAlignment);
                thumb.DragStarted += thumb_DragStarted;
                thumb.DragCompleted += thumb_DragCompleted;
                thumb.MouseEnter += thumb_MouseEnter;
                thumb.MouseLeave += thumb_MouseLeave;

                SnapsToDevicePixels = false;
            }
        }

        /// <summary>
        /// Null before the template is applied or when it has no element named RootGrid, in which
        /// case GetChildThumbs returns an empty list.
        /// </summary>
        public Grid RootGrid
        {
            get
            {
                return GetTemplateChild("RootGrid") as Grid;
            }
        }

        /// <summary>
        /// Clears any effect, even one set elsewhere, and resets the parent to z-index 0 rather
        /// than to its earlier value.
        /// </summary>
        public void thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Effect = null;
            if (VisualTreeHelper.GetParent(this) is UIElement parent)
                Panel.SetZIndex(parent, 0);

            DragObserver?.OnDragCompleted();
        }

        public void thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // An effect already on the control is kept; FindResource throws if the thumb cannot
            // reach a DraggingShadow resource.
            if (Effect == null)
                Effect = (Effect)(sender as Thumb)?.FindResource("DraggingShadow");

            if (VisualTreeHelper.GetParent(this) is UIElement parent)
                Panel.SetZIndex(parent, 1);

            // The rendered size at drag start is the base for the deltas that follow.
            DragObserver?.OnDragStarted(ActualWidth, ActualHeight);
        }

        public void thumb_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                foreach (var enumerateThumb in GetChildThumbs())
                {
                    if (enumerateThumb == null)
                        continue;

                    enumerateThumb.AnimateOpacity(0, 200, new ExponentialEase
                    {
                        EasingMode = EasingMode.EaseIn
                    });
                }
            }
            catch (System.Exception ex)
            {
                LogSessions.Main.LogException("in ResizingContainer.thumb_mouseLeave", ex);
            }
        }

        public void thumb_MouseEnter(object sender, MouseEventArgs e)
        {
            foreach (var enumerateThumb in GetChildThumbs())
            {
                if (enumerateThumb == null)
                    continue;

                enumerateThumb.AnimateOpacity(1, 200, new ExponentialEase
                {
                    EasingMode = EasingMode.EaseOut
                });
            }
        }

        public IEnumerable<Thumb> GetChildThumbs()
        {
            // Thumbs nested deeper than RootGrid's own children are not found.
            return RootGrid?.Children?.OfType<Thumb>()?.Select(x => x) ?? new List<Thumb>();
        }
    }
}
