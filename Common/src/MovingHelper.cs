using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Common
{
    /// <summary>
    /// Lets the user drag an element or a window with the mouse, set up through attached
    /// properties. ContainerType says how the element is placed: by its margin (None), by
    /// Canvas.Left/Top when its parent is a Canvas, else by its margin (Absolute), or, for a window,
    /// by its Left/Top (Points). Moved reports the delta of each step while dragging when
    /// PublishBoolEventContinuosly is set, else the whole delta once the button is released.
    /// </summary>
    public static class MovingHelper
    {
        public enum ContainerTypes
        {
            None,
            Absolute,
            Points
        }

        public delegate void MovedEventHandler(object sender, MovedEventArgs e);

        public class MovedEventArgs : RoutedEventArgs
        {
            public MovedEventArgs(Point delta) : base(MovedEvent)
            {
                Delta = delta;
            }

            /// <summary>The move in device-independent units.</summary>
            public Point Delta { get; }

            protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
            {
                ((MovedEventHandler)genericHandler)(genericTarget, this);
            }
        }

        public static readonly RoutedEvent MovedEvent =
            EventManager.RegisterRoutedEvent("Moved", RoutingStrategy.Direct, typeof(MovedEventHandler), typeof(MovingHelper));

        public static void AddMovedHandler(UIElement element, MovedEventHandler handler)
        {
            element.AddHandler(MovedEvent, handler);
        }

        public static void RemoveMovedHandler(UIElement element, MovedEventHandler handler)
        {
            element.RemoveHandler(MovedEvent, handler);
        }

        public static readonly DependencyProperty EnabledProperty =
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false, OnEnabledChanged));

        public static bool GetEnabled(DependencyObject obj) => (bool)obj.GetValue(EnabledProperty);

        public static void SetEnabled(DependencyObject obj, bool enabled) => obj.SetValue(EnabledProperty, enabled);

        public static readonly DependencyProperty MoveByLeftMouseProperty =
            DependencyProperty.RegisterAttached("MoveByLeftMouse", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));

        public static bool GetMoveByLeftMouse(DependencyObject obj) => (bool)obj.GetValue(MoveByLeftMouseProperty);

        public static void SetMoveByLeftMouse(DependencyObject obj, bool bVal) => obj.SetValue(MoveByLeftMouseProperty, bVal);

        public static readonly DependencyProperty MoveByRightMouseProperty =
            DependencyProperty.RegisterAttached("MoveByRightMouse", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));

        public static bool GetMoveByRightMouse(DependencyObject obj) => (bool)obj.GetValue(MoveByRightMouseProperty);

        public static void SetMoveByRightMouse(DependencyObject obj, bool bVal) => obj.SetValue(MoveByRightMouseProperty, bVal);

        /// <summary>With the left button, a drag starts only while Ctrl is held.</summary>
        private static readonly DependencyProperty LeftMouseNeedsCtrlProperty =
            DependencyProperty.RegisterAttached("LeftMouseNeedsCtrl", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));

        public static readonly DependencyProperty ContainerTypeProperty =
            DependencyProperty.RegisterAttached("ContainerType", typeof(ContainerTypes), typeof(MovingHelper), new PropertyMetadata(ContainerTypes.None));

        public static ContainerTypes GetContainerType(DependencyObject obj) => (ContainerTypes)obj.GetValue(ContainerTypeProperty);

        public static void SetContainerType(DependencyObject obj, ContainerTypes value) => obj.SetValue(ContainerTypeProperty, value);

        /// <summary>Checked when a drag would start; false leaves the element in place.</summary>
        public static readonly DependencyProperty ConditionProperty =
            DependencyProperty.RegisterAttached("Condition", typeof(Func<bool>), typeof(MovingHelper), new PropertyMetadata(null));

        public static Func<bool> GetCondition(DependencyObject obj) => (Func<bool>)obj.GetValue(ConditionProperty);

        public static void SetCondition(DependencyObject obj, Func<bool> value) => obj.SetValue(ConditionProperty, value);

        public static readonly DependencyProperty PublishBoolEventContinuoslyProperty =
            DependencyProperty.RegisterAttached("PublishBoolEventContinuosly", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));

        public static bool GetPublishBoolEventContinuosly(DependencyObject obj) => (bool)obj.GetValue(PublishBoolEventContinuoslyProperty);

        public static void SetPublishBoolEventContinuosly(DependencyObject obj, bool bVal) => obj.SetValue(PublishBoolEventContinuoslyProperty, bVal);

        /// <summary>Listens to the Preview mouse events, so the drag starts before children handle the press.</summary>
        public static readonly DependencyProperty SubsribeOnPreviewEventsProperty =
            DependencyProperty.RegisterAttached("SubsribeOnPreviewEvents", typeof(bool), typeof(MovingHelper), new PropertyMetadata(false));

        public static bool GetSubsribeOnPreviewEvents(DependencyObject obj) => (bool)obj.GetValue(SubsribeOnPreviewEventsProperty);

        public static void SetSubsribeOnPreviewEvents(DependencyObject obj, bool bVal) => obj.SetValue(SubsribeOnPreviewEventsProperty, bVal);

        public static readonly DependencyProperty AllowCaptureMouseProperty =
            DependencyProperty.RegisterAttached("AllowCaptureMouse", typeof(bool), typeof(MovingHelper), new PropertyMetadata(true));

        public static bool GetAllowCaptureMouse(DependencyObject obj) => (bool)obj.GetValue(AllowCaptureMouseProperty);

        public static void SetAllowCaptureMouse(DependencyObject obj, bool bVal) => obj.SetValue(AllowCaptureMouseProperty, bVal);

        private static readonly DependencyProperty DragProperty =
            DependencyProperty.RegisterAttached("Drag", typeof(DragState), typeof(MovingHelper), new PropertyMetadata(null));

        private class DragState
        {
            public MouseButton Button;
            public Point Start;
            public Point Last;
            public Point Total;
            public bool IsMoving;
        }

        /// <summary>Moves the window by the left button; unless withoutKeyboard, only while Ctrl is held.</summary>
        public static T ToMoveWindowByLeftMouse<T>(this T wnd, bool withoutKeyboard = false) where T : Window
        {
            SetContainerType(wnd, ContainerTypes.Points);
            SetMoveByLeftMouse(wnd, true);
            wnd.SetValue(LeftMouseNeedsCtrlProperty, !withoutKeyboard);
            SetEnabled(wnd, true);
            return wnd;
        }

        public static T ToMoveByRightMouse<T>(this T wnd, bool value = true) where T : Window
        {
            SetContainerType(wnd, ContainerTypes.Points);
            SetMoveByRightMouse(wnd, value);
            SetEnabled(wnd, true);
            return wnd;
        }

        private static void OnEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as UIElement;
            if (element == null || Equals(e.NewValue, e.OldValue))
                return;

            if ((bool)e.NewValue)
            {
                element.PreviewMouseDown += OnPreviewMouseDown;
                element.MouseDown += OnMouseDown;
                element.PreviewMouseMove += OnMouseMove;
                element.PreviewMouseUp += OnPreviewMouseUp;
                element.MouseUp += OnMouseUp;
                element.LostMouseCapture += OnLostMouseCapture;
            }
            else
            {
                element.PreviewMouseDown -= OnPreviewMouseDown;
                element.MouseDown -= OnMouseDown;
                element.PreviewMouseMove -= OnMouseMove;
                element.PreviewMouseUp -= OnPreviewMouseUp;
                element.MouseUp -= OnMouseUp;
                element.LostMouseCapture -= OnLostMouseCapture;
                element.ClearValue(DragProperty);
            }
        }

        private static void OnPreviewMouseDown(object sender, MouseButtonEventArgs e) => StartDrag((UIElement)sender, e, true);

        private static void OnMouseDown(object sender, MouseButtonEventArgs e) => StartDrag((UIElement)sender, e, false);

        private static void OnPreviewMouseUp(object sender, MouseButtonEventArgs e) => EndDrag((UIElement)sender, e, true);

        private static void OnMouseUp(object sender, MouseButtonEventArgs e) => EndDrag((UIElement)sender, e, false);

        private static void StartDrag(UIElement element, MouseButtonEventArgs e, bool preview)
        {
            if (preview != GetSubsribeOnPreviewEvents(element) || element.GetValue(DragProperty) != null)
                return;

            var allowed = e.ChangedButton == MouseButton.Left && GetMoveByLeftMouse(element)
                                                             && (!(bool)element.GetValue(LeftMouseNeedsCtrlProperty) || (Keyboard.Modifiers & ModifierKeys.Control) != 0)
                          || e.ChangedButton == MouseButton.Right && GetMoveByRightMouse(element);
            var condition = GetCondition(element);
            if (!allowed || condition != null && !condition())
                return;

            var position = GetScreenPosition(element, e);
            element.SetValue(DragProperty, new DragState { Button = e.ChangedButton, Start = position, Last = position });
            if (GetAllowCaptureMouse(element))
                element.CaptureMouse();
        }

        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            var element = (UIElement)sender;
            var drag = (DragState)element.GetValue(DragProperty);
            if (drag == null)
                return;

            var position = GetScreenPosition(element, e);
            // Small jitter of a click does not count as a move.
            if (!drag.IsMoving
                && Math.Abs(position.X - drag.Start.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(position.Y - drag.Start.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            drag.IsMoving = true;
            var delta = new Point(position.X - drag.Last.X, position.Y - drag.Last.Y);
            drag.Last = position;
            drag.Total = new Point(drag.Total.X + delta.X, drag.Total.Y + delta.Y);
            Move(element, delta);

            if (GetPublishBoolEventContinuosly(element))
                element.RaiseEvent(new MovedEventArgs(delta));
        }

        private static void EndDrag(UIElement element, MouseButtonEventArgs e, bool preview)
        {
            var drag = (DragState)element.GetValue(DragProperty);
            if (drag == null || drag.Button != e.ChangedButton || preview != GetSubsribeOnPreviewEvents(element))
                return;

            Finish(element, drag);
            // The release that ends a drag is not also a click on the element.
            if (drag.IsMoving)
                e.Handled = true;
        }

        private static void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            var element = (UIElement)sender;
            var drag = (DragState)element.GetValue(DragProperty);
            if (drag != null)
                Finish(element, drag);
        }

        private static void Finish(UIElement element, DragState drag)
        {
            element.ClearValue(DragProperty);
            if (element.IsMouseCaptured)
                element.ReleaseMouseCapture();
            if (drag.IsMoving && !GetPublishBoolEventContinuosly(element))
                element.RaiseEvent(new MovedEventArgs(drag.Total));
        }

        private static void Move(UIElement element, Point delta)
        {
            var type = GetContainerType(element);
            if (type == ContainerTypes.Points && element is Window window)
            {
                window.Left += delta.X;
                window.Top += delta.Y;
            }
            else if (type == ContainerTypes.Absolute && VisualTreeHelper.GetParent(element) is Canvas)
            {
                var left = Canvas.GetLeft(element);
                var top = Canvas.GetTop(element);
                Canvas.SetLeft(element, (double.IsNaN(left) ? 0 : left) + delta.X);
                Canvas.SetTop(element, (double.IsNaN(top) ? 0 : top) + delta.Y);
            }
            else if (element is FrameworkElement frameworkElement)
            {
                frameworkElement.ShiftMargin(delta.X, delta.Y);
            }
        }

        /// <summary>The mouse position on the screen in device-independent units.</summary>
        private static Point GetScreenPosition(UIElement element, MouseEventArgs e)
        {
            var pixels = element.PointToScreen(e.GetPosition(element));
            var source = PresentationSource.FromVisual(element);
            return source?.CompositionTarget != null ? source.CompositionTarget.TransformFromDevice.Transform(pixels) : pixels;
        }
    }
}
