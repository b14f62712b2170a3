/*
 * Code-behind that, once the view has loaded, scrolls the hand list so that its selected item sits
 * in the middle of the view.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.Common;
using ZenreVex.Common.Extensions;

namespace ZenreVex.Replayer
{
  public partial class ReplayerHandListView
  {
    public ReplayerHandListView()
    {
      InitializeComponent();
      Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      handList.ScrollToCenterOfView(handList.SelectedItem);
    }
  }
}
