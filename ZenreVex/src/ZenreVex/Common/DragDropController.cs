/*
 * Adds attached properties that turn a WPF element into a drag source or drop target and run the
 * whole drag from static state, so only one drag exists at a time. A source's start-drag event
 * calls StartDrag, which packs its DataContext with DragDropCastHelper and blocks in
 * DragDrop.DoDragDrop; while it runs, target DragOver and Drop handlers ask the helper whether
 * their own DataContext accepts the data, and the main window's handlers keep an adorner following
 * the pointer. When DoDragDrop returns, StartDrag removes the adorner, unhooks the window and
 * restores its AllowDrop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    public class DragDropController
    {
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof (bool), typeof (DragDropController), new PropertyMetadata(false, OnSourceChanged));

        public static bool GetIsDragSource(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsDragSourceProperty);
        }

        public static void SetIsDragSource(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragSourceProperty, value);
        }

        public static readonly DependencyProperty AdornerTemplateProperty = DependencyProperty.RegisterAttached(
            "AdornerTemplate", typeof (DataTemplate), typeof (DragDropController), new PropertyMetadata(null));

        public static DataTemplate GetAdornerTemplate(DependencyObject obj)
        {
            return (DataTemplate) obj.GetValue(AdornerTemplateProperty);
        }

        public static void SetAdornerTemplate(DependencyObject obj, DataTemplate value)
        {
            obj.SetValue(AdornerTemplateProperty, value);
        }

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof (bool), typeof (DragDropController), new PropertyMetadata(false, OnTargetChanged));

        public static bool GetIsDropTarget(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsDropTargetProperty);
        }

        public static void SetIsDropTarget(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDropTargetProperty, value);
        }

        public static readonly DependencyProperty IsDraggingProperty = DependencyProperty.RegisterAttached(
           "IsDragging", typeof(bool), typeof(DragDropController), new PropertyMetadata(false));

        public static bool GetIsDragging(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsDraggingProperty);
        }

        public static void SetIsDragging(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDraggingProperty, value);
        }

        public static readonly DependencyProperty AdornerTemplateConverterProperty = DependencyProperty.RegisterAttached(
            "AdornerTemplateConverter", typeof (AdornerTemplateConverter), typeof (DragDropController), new PropertyMetadata(null));

        public static AdornerTemplateConverter GetAdornerTemplateConverter(DependencyObject obj)
        {
            return (AdornerTemplateConverter)obj.GetValue(AdornerTemplateConverterProperty);
        }

        public static void SetAdornerTemplateConverter(DependencyObject obj, AdornerTemplateConverter value)
        {
            obj.SetValue(AdornerTemplateConverterProperty, value);
        }

        /// <summary>
        /// Bubble starts the drag from DragInitiated, Tunnel from PreviewDragInitiated, which
        /// reaches an outer element before the elements inside it.
        /// </summary>
        public static readonly DependencyProperty RoutingStrategyProperty = DependencyProperty.RegisterAttached(
            "RoutingStrategy", typeof(RoutingStrategy), typeof(DragDropController), new PropertyMetadata(RoutingStrategy.Bubble));

        public static RoutingStrategy GetRoutingStrategy(DependencyObject obj)
        {
            return (RoutingStrategy)obj.GetValue(RoutingStrategyProperty);
        }

        public static void SetRoutingStrategy(DependencyObject obj, RoutingStrategy value)
        {
            obj.SetValue(RoutingStrategyProperty, value);
        }

        private static void OnTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as FrameworkElement;

            // Handlers are attached only for a FrameworkElement and only when the new value is
            // true.
            if (target != null && Equals(e.NewValue, true))
            {
                target.AllowDrop = true;
                target.Drop += OnDrop;
                target.DragOver += OnDragOver;
            }
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            if (_dragInfo != null)
                SetDropPosition(e.GetPosition(_mainWindow));

            var target = sender as FrameworkElement;

            if (_dragInfo != null)
            {
                // Data that implements IDependsOnDropTarget is told the current target before
                // CanDrop runs, so CanDrop sees any state that call sets.
                _dragInfo.GetDatasDependantOnDropTarget().ForEach(d => d.OnDragOver(target));

                // Refusal leaves the event unhandled, so it keeps bubbling to outer targets and
                // finally the main window, whose handler shows no-drop; an accepting target marks
                // it handled and stops that.
                if (!DragDropCastHelper.CanDrop(target.DataContext, _dragInfo))
                {
                    e.Effects = DragDropEffects.None;
                    return;
                }
                e.Effects = DragDropEffects.Move;
                e.Handled = true;
            }
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            if (_dragSource != null)
            {
                RemoveAdorner();

                var dropTarget = sender as FrameworkElement;

                if (_dragInfo != null)
                {
                    _dragInfo.DropPoint = e.GetPosition(dropTarget);

                    // In a ScrollViewer the point is moved by the content offsets, giving a
                    // position within the scrolled content rather than the visible area.
                    if (dropTarget is ScrollViewer)
                        _dragInfo.DropPoint = _dragInfo.DropPoint.Shift(
                            dropTarget.Cast<ScrollViewer>().ContentHorizontalOffset,
                            dropTarget.Cast<ScrollViewer>().ContentVerticalOffset);

                    // CanDrop is asked again because Drop itself does not check OnDragOver.
                    if (DragDropCastHelper.CanDrop(dropTarget.DataContext, _dragInfo))
                    {
                        DragDropCastHelper.Drop(dropTarget.DataContext, _dragInfo);

                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every change of IsDragSource, whatever the new value, and hooks both start
        /// events; the RoutingStrategy attached property picks which of them acts.
        /// </summary>
        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StartDragEvent.SetEnabled(d, true);
            StartDragEvent.AddDragInitiatedHandler(d, OnDragInitiated);
            StartDragEvent.AddPreviewDragInitiatedHandler(d, OnPreviewDragInitiated);
        }

        private static void OnDragInitiated(object sender, RoutedEventArgs e)
        {
            if (GetRoutingStrategy(sender as DependencyObject) == RoutingStrategy.Bubble)
            {
                StartDrag(sender.Cast<FrameworkElement>());

                // Marking it handled keeps enclosing drag sources on the same route from starting
                // a second drag.
                e.Handled = true;
            }
        }

        private static void OnPreviewDragInitiated(object sender, RoutedEventArgs e)
        {
            if (GetRoutingStrategy(sender as DependencyObject) == RoutingStrategy.Tunnel)
            {
                StartDrag(sender.Cast<FrameworkElement>());

                e.Handled = true;
            }
        }

        /// <summary>
        /// Guards against a second StartDrag while DoDragDrop's loop is still running.
        /// </summary>
        private static bool _isDragInProcess;

        private static void StartDrag(FrameworkElement source)
        {
            if (_isDragInProcess)
                return;

            _isDragInProcess = true;
            _dragSource = source;

            // AllowDrop is switched on for the window during the drag so its own DragEnter and
            // DragOver fire over areas that are not drop targets; the old value is put back at the
            // end.
            _mainWindow = Window.GetWindow(_dragSource);
            _allowDropBackup = _mainWindow.AllowDrop;
            _mainWindow.AllowDrop = true;

            // The pointer in window and in source coordinates, taken once, anchor the adorner's
            // later position.
            _startPoint = Mouse.GetPosition(_mainWindow);
            _startPointRelative = Mouse.GetPosition(_dragSource);

            _dragInfo = DragDropCastHelper.GetDragData(_dragSource.DataContext);

            // With no data there is no drag, but the window's AllowDrop and IsDragging are still
            // reset below.
            if (_dragInfo != null)
            {
                SetIsDragging(_dragSource, true);

                _mainWindow.DragEnter += OnMainWindowDragIn;
                _mainWindow.DragOver += OnMainWindowDragOver;
                _mainWindow.DragLeave += OnMainWindowDragLeave;

                try
                {
                    // DoDragDrop blocks until the drop or cancel, so everything after it is
                    // cleanup; RemoveAdorner here covers drags that end without reaching OnDrop.
                    DragDrop.DoDragDrop(_dragSource, _dragInfo, DragDropEffects.All);

                    RemoveAdorner();
                }
                catch (Exception ex)
                {
                    // An exception is logged and swallowed so the handlers below are still
                    // removed.
                    LogSessions.Main.LogException("in DrapDropController.StartDrag", ex);
                }

                _mainWindow.DragEnter -= OnMainWindowDragIn;
                _mainWindow.DragOver -= OnMainWindowDragOver;
                _mainWindow.DragLeave -= OnMainWindowDragLeave;

                _dragInfo = null;
            }

            _mainWindow.AllowDrop = _allowDropBackup;

            SetIsDragging(_dragSource, false);

            _isDragInProcess = false;
        }

        private static void OnMainWindowDragIn(object sender, DragEventArgs e)
        {
            SetDropPosition(e.GetPosition(_mainWindow));

            e.Effects = DragDropEffects.All;
            e.Handled = true;
        }

        /// <summary>
        /// Runs only where no inner target handled DragOver, so it shows no-drop while still moving
        /// the adorner.
        /// </summary>
        private static void OnMainWindowDragOver(object sender, DragEventArgs e)
        {
            SetDropPosition(e.GetPosition(_mainWindow));

            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        private static void OnMainWindowDragLeave(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The adorner is created on first use in the adorner layer of the window's content;
        /// without an AdornerTemplate on the source none is made and the call does nothing.
        /// </summary>
        private static void SetDropPosition(Point mousePosition)
        {
            if (_adorner == null)
            {
                if (GetAdornerTemplate(_dragSource) == null)
                    return;

                var drda = AdornerLayer.GetAdornerLayer(_mainWindow.Content as FrameworkElement);
                _adorner = new DraggedAdorner(_dragSource.DataContext, GetAdornerTemplate(_dragSource), _dragSource, drda);
            }

            // Follows the pointer's movement since the start, from the grab point inside the
            // source, centred by half the adorner's width: start (200,100), grab (30,10), pointer
            // (250,140), width 60 gives left 250-200+30-30 = 50.
            var left = mousePosition.X - _startPoint.X + _startPointRelative.X -
                          _adorner.ActualWidth / 2;
            // The extra 15 places the adorner that far below the computed position.
            var top = mousePosition.Y - _startPoint.Y + _startPointAdorner.Y 
                + 15;

            _adorner.SetPosition(left, top);
        }

        private static void RemoveAdorner()
        {
            if (_adorner != null)
            {
                _adorner.Detach();
                _adorner = null;
            }
        }

        private static DataTemplate ChooseAdornerTemplate(DependencyObject dragObject, DragInfo dragInfo)
        {
            return GetAdornerTemplateConverter(dragObject) != null
                ? GetAdornerTemplateConverter(dragObject).Convert(dragInfo)
                : GetAdornerTemplate(dragObject);
        }

        /// <summary>
        /// Shared by all handlers for the current drag; _dragInfo is cleared when StartDrag ends.
        /// </summary>
        private static FrameworkElement _dragSource;
        private static Window _mainWindow;
        private static Point _startPoint;
        private static Point _startPointRelative;

        private static DragInfo _dragInfo;
        private static bool _allowDropBackup;
        private static DraggedAdorner _adorner;

        private static Point _startPointAdorner;

    }
}
