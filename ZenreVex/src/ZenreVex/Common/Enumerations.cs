using System.Windows;

namespace ZenreVex.Common
{
    public interface IAlignable
    {
        HorizontalAlignment HorizontalAlignment { get; set; }
        VerticalAlignment VerticalAlignment { get; set; }
    }

    /// <summary>
    /// A default Alignment is Left and Top, the zero values of both WPF enums.
    /// </summary>
    public struct Alignment
    {
        public HorizontalAlignment Horizontal;
        public VerticalAlignment Vertical;
    }

    public interface IActualSizeObserver
    {
        double ActualWidth { get; set; }
        double ActualHeight { get; set; }
    }

    /// <summary>
    /// Values 0 to 3 follow declaration order, so reordering changes any int cast.
    /// </summary>
    public enum Directions
    {
        Left,
        Top,
        Right,
        Bottom
    }

    public enum BorderTypes
    {
        Outer,
        LeftOnly,
        TopOnly,
        RightOnly,
        BottomOnly,
        All,
        Inner,
        NoBoder
    }

    public enum CollapsingDirections
    {
        LeftToRight,
        RightToLeft
    }
}
