/*
 * Logical node for a statistics popup, with one tab item per stat page, each wrapping a
 * StatPageViewLogical. It renders as a MaterialTabControl styled from the popup's background, tab
 * placement and tab size. BuildVisualTree treats this type specially: it builds the first child at
 * once and queues the rest at Background priority.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MaterialBrataRo;

using Common;
using ZenreVex.Model;
using Placeholders;

using Popup = ZenreVex.Model.Popup;

namespace ZenreVex.DataView
{
    public class PopupViewLogical : FrameworkElementLogical
    {
        /// <summary>
        /// The styles are looked up in application resources on first use, and FindResource throws
        /// if a key is missing.
        /// </summary>
        private readonly Lazy<Style> _manualPopupStyle = new Lazy<Style>(() =>
            (Style)Application.Current.FindResource("ManualPopupStyle"));
        private readonly Lazy<Style> _mainPopupTabItemSmallerTabsStyle = new Lazy<Style>(() =>
            (Style)Application.Current.FindResource("MainPopupTabItemSmallerTabsStyle"));
        

        public Popup Popup { get => _popup; set => _popup = value; }
        private Popup _popup;

        public PopupViewLogical(Popup popup, StatisticsViewData data, ViewState context)
        {
            Popup = popup;
            // Tab order follows StatPages order, and an empty list leaves the popup with no tabs.
            foreach (var statPage in popup.StatPages)
            {
                AddLogicalChild(new TabItemLogical(statPage.Title, new StatPageViewLogical(statPage, data, context)));
            }
        }

        public override FrameworkElement GetRootView()
        {
            // Placement mapping: the default enum value gives Top, LeftTop gives Left, and every
            // other value gives Bottom.
            var popup = new MaterialTabControl
            {
                Background = Popup.Background.ToBrush(),
                TabStripPlacement = Popup.TabsPlacement == default(PopupTabsPlacement)
                    ? Dock.Top
                    : Popup.TabsPlacement == PopupTabsPlacement.LeftTop
                        ? Dock.Left
                        : Dock.Bottom,
                Style = _manualPopupStyle.Value,
                HeaderBackgroundBrush = Popup.Background.ToBrush()
            };


            if (Popup.IsSmallerTabsSize)
            {
                popup.ItemContainerStyle = _mainPopupTabItemSmallerTabsStyle.Value;
                // Smaller tabs use their own item style and a thinner selection marker, 2.
                popup.SelectionMarkerSize = 2;
            }

            return popup;
        }

        /// <summary>
        /// Appends the child to Items, so rootView must be a TabControl.
        /// </summary>
        public override void AddChild(FrameworkElement rootView, FrameworkElement child)
        {
            (rootView as System.Windows.Controls.TabControl).Items.Add(child);
        }
    }
}
