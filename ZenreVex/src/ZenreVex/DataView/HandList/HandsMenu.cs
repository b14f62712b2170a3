/*
 * Templated WPF control whose root button toggles a popup that lists hands. When the popup opens,
 * it pulls the full hand list from the source delegate and queues one background dispatcher call
 * per hand. Each queued call skips the hand if the popup has closed or its game number was already
 * added. Otherwise it adds a hand view for the hero name and raises HandViewAdded with that view.
 * The template must supply parts named PART_RootButton, PART_Popup and PART_HandListViewManual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZenreVex.Common;
using HandModels;

namespace ZenreVex.DataView.HandList
{
	//https://stackoverflow.com/questions/10516034/how-to-create-a-wpf-user-control-hamburger-menu
	//https://docs.microsoft.com/en-us/dotnet/framework/wpf/controls/how-to-customize-the-appearance-of-the-tabcontrol-wpf-resources
	public class HandsMenu : Control
	{
		#region Props
		/// <summary>
		/// Returns the value representing the full list of hands
		/// </summary>
		public Func<IEnumerable<HandRecord>> GetSourceHands
		{
			get { return _getSourceHands; }
			set { _getSourceHands = value; }
		}

		/// <summary>
		/// Must be set before the popup is first opened, because opening invokes it without a null
		/// check.
		/// </summary>
		private Func<IEnumerable<HandRecord>> _getSourceHands;

		public string Heroname
		{
			get { return (string) GetValue(HeronameProperty); }
			set { SetValue(HeronameProperty, value); }
		}

		public static readonly DependencyProperty HeronameProperty =
			DependencyProperty.Register("Heroname", typeof(string), typeof(HandsMenu), new PropertyMetadata(null));

		public double MaxPopupHeight
		{
			get { return (double) GetValue(MaxPopupHeightProperty); }
			set { SetValue(MaxPopupHeightProperty, value); }
		}

		/// <summary>
		/// Defaults to positive infinity, so by default the popup height is not capped.
		/// </summary>
		public static readonly DependencyProperty MaxPopupHeightProperty =
			DependencyProperty.Register("MaxPopupHeight", typeof(double), typeof(HandsMenu),
				new PropertyMetadata(double.PositiveInfinity));
		#endregion

		#region Events
		/// <summary>
		/// Starts with an empty handler, so raising the event with no subscribers does not throw.
		/// </summary>
		public event Action<HandView> HandViewAdded = hv => { };
		#endregion

		#region Members
		private Button _rootButton;
		/// <summary>
		/// Game numbers already placed in the popup; the list is never cleared, so reopening the
		/// popup adds only new hands.
		/// </summary>
		public List<long> _addedHandsToPopup = new List<long>();
		#endregion

		#region Templating
		private Button PART_RootButton()
		{
			// Looked up once and then cached; the popup part below is looked up on every call.
			return _rootButton ?? (_rootButton = (Button)GetTemplateChild("PART_RootButton"));
		}

		private Popup PART_Popup()
		{
			return (Popup)GetTemplateChild("PART_Popup");
		}
		#endregion

		private HandListViewManual _handListView;
		private HandListViewManual PART_HandListViewManual
		{
			get
			{
				return _handListView ?? (_handListView = (HandListViewManual)GetTemplateChild("PART_HandListViewManual"));
			}
		}
		public override void OnApplyTemplate()
		{
			if (PART_RootButton() != null)
			{
				PART_RootButton().Click += Click;
			}

			// Copied into the popup only when the template is applied; this assumes the template
			// contains a popup part.
			PART_Popup().MaxHeight = MaxPopupHeight;
		}

		#region Events
		private void Click(object sender, RoutedEventArgs e)
		{
			// Each click flips the popup's state; hands are loaded only on the transition to open.
			PART_Popup().IsOpen = !PART_Popup().IsOpen;

			if (PART_Popup().IsOpen)
			{
				foreach (HandRecord hand in this.GetSourceHands.Invoke())
				{
					AddHand(hand);
				}
			}

		}

		private void AddHand(HandRecord hand)
		{
			DispatcherHelper.Invoke(() =>
			{
				// The check runs inside the queued call, because the popup may have closed, or the
				// same hand may have been queued twice, before the call runs.
				if (!PART_Popup().IsOpen || _addedHandsToPopup.Contains(hand.GameNumber))
					return;
				HandViewAdded(PART_HandListViewManual.AddHand(HandViewProps.Create(hand).Player(Heroname).Build()));
				// Recorded after the view is added, so a later duplicate within the same opening
				// is skipped.
				_addedHandsToPopup.Add(hand.GameNumber);
			}, System.Windows.Threading.DispatcherPriority.Background);
		}

		public void CloseMenu()
		{
			// Closing does not remove the views already added; they stay in the list for the next
			// opening.
			PART_Popup().IsOpen = false;
		}
		#endregion
	}
}
