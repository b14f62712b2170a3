/*
 * Reads the mouse position relative to the main window and converts it to screen coordinates in
 * device pixels.
 */
using System.Windows;
using System.Windows.Input;

namespace ZenreVex.Common
{
  public class MouseHelper
  {
    public static Point GetMousePositionOnScreen()
    {
      Point point = Mouse.GetPosition(Application.Current.MainWindow);
      return Application.Current.MainWindow.PointToScreen(point);
    }
  }
}
