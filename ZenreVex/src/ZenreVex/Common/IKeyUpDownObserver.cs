/*
 * Two callbacks, one raised for the up arrow key and one for the down arrow key.
 */
namespace ZenreVex.Common
{
  public interface IKeyUpDownObserver
  {
    void OnKeyArrowUpDown();
    void OnKeyArrowDownDown();
  }
}
