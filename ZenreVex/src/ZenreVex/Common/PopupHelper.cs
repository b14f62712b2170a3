/*
 * Attached properties and one extension method that tie popups and windows to the statistics
 * popups. CloseOnClick makes a Popup close on a left click. ParentPopupClosedObserver lets content
 * inside a Popup hear when that popup closes; the hookup waits for the content's first Loaded so
 * the parent lookup runs once the element sits in its tree. IsMainPopup and PlayerAliasKey only
 * store values here. ToOpenMainPopupOnClickWithoutMove turns a click with no earlier mouse
 * movement into closing the window and opening the main statistics popup. PopupWindowHelper holds
 * its own IsPinned flag.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using Common;
using HandModels;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Model;
using Placeholders;
using Popup = System.Windows.Controls.Primitives.Popup;
using HandRecord = HandModels.HandRecord;

namespace ZenreVex.Common
{
	public static class PopupHelper
	{
		public static readonly DependencyProperty CloseOnClickProperty =
			DependencyProperty.RegisterAttached("CloseOnClick", typeof(bool), typeof(PopupHelper), new PropertyMetadata(false, CloseOnClickPropertyChanged));

		public static readonly DependencyProperty IsMainPopupProperty =
			DependencyProperty.RegisterAttached("IsMainPopup", typeof(bool), typeof(PopupHelper), new PropertyMetadata(false));

		public static readonly DependencyProperty PlayerAliasKeyProperty =
			DependencyProperty.RegisterAttached("PlayerAliasKey", typeof(PlayerAliasKey), typeof(PopupHelper), new PropertyMetadata(default(PlayerAliasKey)));

		public static readonly DependencyProperty ParentPopupClosedObserverProperty =
			DependencyProperty.RegisterAttached("ParentPopupClosedObserver", typeof(IParentPopupClosedObserver), typeof(PopupHelper),
				new PropertyMetadata(null, ParentPopupClosedObserverPropertyChanged));

		/// <summary>
		/// Setting null subscribes nothing. The observer is read again when Loaded fires, so the
		/// value current at that moment decides whether the hookup happens.
		/// </summary>
		private static void ParentPopupClosedObserverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if(e.NewValue != null)
				((FrameworkElement) d).Loaded += ChildContentLoaded;
		}

		private static void ChildContentLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			var child = (FrameworkElement) sender;
			// Detaching first means the Closed hookup runs only on the first Loaded, even if the
			// element is loaded again later.
			child.Loaded -= ChildContentLoaded;
			if (GetParentPopupClosedObserver(child) != null)
			{
				var parentPopup = child.FindParent<Popup>();
				// The lambda looks up the observer when the popup closes, not when it subscribes,
				// so a replacement observer receives the notification.
				parentPopup.Closed += (o, args) => { GetParentPopupClosedObserver(child).OnParentPopupClosed(); };
			}
		}

		private static void CloseOnClickPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only the switch to true adds the click handler.
			if (GetCloseOnClick(d))
			{
				Popup popup = (d as Popup);
				popup.MouseLeftButtonDown += (o, args) => { popup.IsOpen = false; };
			}
		}

		public static void SetCloseOnClick(DependencyObject obj, bool value)
		{
			obj.SetValue(CloseOnClickProperty, value);
		}

		public static bool GetCloseOnClick(DependencyObject obj)
		{
			return (bool) obj.GetValue(CloseOnClickProperty);
		}

		public static void SetIsMainPopup(DependencyObject obj, bool value)
		{
			obj.SetValue(IsMainPopupProperty, value);
		}

		public static bool GetIsMainPopup(DependencyObject obj)
		{
			return (bool) obj.GetValue(IsMainPopupProperty);
		}

		public static void SetPlayerAliasKey(DependencyObject obj, PlayerAliasKey value)
		{
			obj.SetValue(PlayerAliasKeyProperty, value);
		}

		public static PlayerAliasKey GetPlayerAliasKey(DependencyObject obj)
		{
			return (PlayerAliasKey) obj.GetValue(PlayerAliasKeyProperty);
		}

		public static void SetParentPopupClosedObserver(DependencyObject obj, IParentPopupClosedObserver value)
		{
			obj.SetValue(ParentPopupClosedObserverProperty, value);
		}

		public static IParentPopupClosedObserver GetParentPopupClosedObserver(DependencyObject obj)
		{
			return (IParentPopupClosedObserver) obj.GetValue(ParentPopupClosedObserverProperty);
		}

		public static Window ToOpenMainPopupOnClickWithoutMove(this Window wnd, PlayerAliasKey playerAliasKey,
			GameTypeProfile gameType, ViewState context, HandRecord currentHand = null)
		{
			// Mouse movement tracking has to be on before the click handler below can ask whether
			// the mouse has moved.
			wnd.SetToMonitorMouseMove(true);
			wnd.PreviewMouseLeftButtonDown += (o, args) =>
			{
				// A click after the mouse has moved counts as a drag and does nothing. A click
				// with no movement first closes this window and then opens the main popup for the
				// same player, game type and hand.
				if (!MouseMoveMonitor.GetMouseMovedOnce(wnd))
				{
					wnd.Close();
					StatisticsPopupService.ShowMainPopup(playerAliasKey, gameType, context, currentHand, null, false);
				}
			};
			return wnd;
		}
	}

	/// <summary>
	/// This IsPinned is registered under a different owner type than PinableWindowHelper.IsPinned,
	/// so the two are separate values on the same object.
	/// </summary>
	public class PopupWindowHelper
	{
		public static readonly DependencyProperty IsPinnedProperty =
			DependencyProperty.RegisterAttached("IsPinned", typeof(bool), typeof(PopupWindowHelper), new PropertyMetadata(false));

		public static bool GetIsPinned(DependencyObject obj)
		{
			return (bool) obj.GetValue(IsPinnedProperty);
		}

		public static void SetIsPinned(DependencyObject obj, bool value)
		{
			obj.SetValue(IsPinnedProperty, value);
		}
	}
}
