using System.Windows;
using MaterialBrataRo;
using ZenreVex.Model;

namespace Hud.Stats
{
    /// <summary>
    /// The player's main popup: a tab control with one tab per stat page (and the graphs tab),
    /// whose tab strip sits where the popup profile places it.
    /// </summary>
    public class MainPopupView : MaterialTabControl
    {
        public static readonly DependencyProperty TabsPlacementProperty =
            DependencyProperty.Register(nameof(TabsPlacement), typeof(PopupTabsPlacement), typeof(MainPopupView));

        public PopupTabsPlacement TabsPlacement
        {
            get => (PopupTabsPlacement)GetValue(TabsPlacementProperty);
            set => SetValue(TabsPlacementProperty, value);
        }
    }
}
