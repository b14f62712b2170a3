using System.Windows;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Names the drawn element (a cell painted by an IDrawnElementsHitTester) an event is about.
    /// </summary>
    public class DrawnElementEventArgs : RoutedEventArgs
    {
        public DrawnElementEventArgs(RoutedEvent routedEvent, object source, object drawnElement) : base(routedEvent, source)
        {
            DrawnElement = drawnElement;
        }

        public object DrawnElement { get; }
    }
}
