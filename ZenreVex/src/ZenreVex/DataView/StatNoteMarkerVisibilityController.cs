/*
 * Puts a small marker rectangle into the parent Grid of a stat element and keeps its visibility in
 * step with the stat's notes. When the element loads, the marker is created if the filter already
 * has notes. After that, each NotesOnStatSaved event for the same filter and player recomputes
 * whether it is shown. The load handler and the save handler share _statMarker and _isInitialized,
 * and whichever needs the marker first creates it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.Poker;
using Color = System.Windows.Media.Color;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Controller used to determine visibility of Stat Note Markers
    /// Stat Note Markers are displayed when the attached element has notes added to it
    /// </summary>
    public class StatNoteMarkerVisibilityController
    {
        /// <summary>
        /// This is an attached property with a null default. The static getter and setter below
        /// follow the WPF attached-property pattern, so a controller can be stored on the element
        /// it serves.
        /// </summary>
        public static readonly DependencyProperty StatNoteMarkerVisibilityControllerProperty = DependencyProperty.RegisterAttached("StatNoteMarkerVisibilityController", typeof(StatNoteMarkerVisibilityController), typeof(StatNoteMarkerVisibilityController), new PropertyMetadata(null));
        
        private readonly FrameworkElement _el;
        private readonly int _filterId;
        private readonly int _column;
        private readonly int _row;
        private readonly int _columnSpan;
        private readonly int _rowSpan;

        private readonly NicknameRoom _player;
        private readonly StatisticsViewData _data;

        private bool _isInitialized;
        private Rectangle _statMarker;

        public static StatNoteMarkerVisibilityController GetStatNoteMarkerVisibilityController(DependencyObject obj)
        {
            return (StatNoteMarkerVisibilityController)obj.GetValue(StatNoteMarkerVisibilityControllerProperty);
        }

        public static void SetStatNoteMarkerVisibilityController(DependencyObject obj, StatNoteMarkerVisibilityController value)
        {
            obj.SetValue(StatNoteMarkerVisibilityControllerProperty, value);
        }

        public StatNoteMarkerVisibilityController(FrameworkElement el, StatisticsViewData data, int filterId, int column, int row, int columnSpan, int rowSpan)
        {
            _el = el;
            _filterId = filterId;
            _column = column;
            _row = row;
            _columnSpan = columnSpan;
            _rowSpan = rowSpan;

            _player = data.Player;
            _data = data;
            
            // The load handler removes itself after its first run, so the initial check happens
            // only once.
            el.Loaded += OnLoaded;

            Workflow.EventAggregator.GetEvent<NotesOnStatSaved>().Subscribe(OnStatNotesSaved);
        }

        private void OnStatNotesSaved(NotesSavedEventArgs obj)
        {
            // Save events for other filters or other players are ignored.
            if (obj.FilterId != _filterId || !Equals(obj.Player, _player))
                return;

            // If the filter had no notes at load time, no marker exists yet, so the first relevant
            // save creates it.
            if (!_isInitialized)
                _statMarker = InitializeStatMarker();
            
            // Visibility is recomputed from the current notes. Deleting every note for the filter
            // collapses the marker rather than removing it from the grid.
            _statMarker.Visibility = _data.PlayerNotes.Notes.Any(h => h.FilterId == _filterId) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            _el.Loaded -= OnLoaded;

            // A missing data object or a missing set of filter ids counts as no notes, so the
            // marker waits until the first save.
            if (_data?.FilterIdsWithNotes?.Contains(_filterId) == true)
            {
                _statMarker = InitializeStatMarker();
            }
        }

        /// <summary>
        /// Creates a 5 by 5 rectangle that is not hit-testable and aligned to the top right. It
        /// marks _isInitialized so the save handler does not create another one.
        /// </summary>
        private Rectangle InitializeStatMarker()
        {
            var marker = new Rectangle
            {
                Fill = BrushCache.Default.GetBrush(ConfigNotes.I.StatNoteMarkerBrush),
                Width = 5,
                Height = 5,
                IsHitTestVisible = false,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Right
            };

            // The element must have a Grid ancestor. The marker takes the element's own column,
            // row and spans, so it overlays the element's top-right corner.
            _el.FindParent<Grid>().AddChild(marker, _column, _row, _columnSpan, _rowSpan, 1);
            _isInitialized = true;
            return marker;
        }
    }
}
