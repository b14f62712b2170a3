/*
 * Backs a window that plots one hand record and steps through neighbouring hands. The constructor
 * builds the plot data from the given hand and subscribes to plot-configuration changes so that
 * Options is rebuilt from them. It also sets the starting expanded state from a config flag and
 * whether the hand has remarks. The navigation commands fetch the next or previous hand off the UI
 * thread through the navigation provider and replace HandPlotInfo. The expanded flag sets the
 * Width and MinWidth the view binds to.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;
using ZenreVex.Database;
using ZenreVex.MarkedHands;
using HandModels;

namespace ZenreVex.DataView
{
	public class HandPlotWindowViewModel : ObservableObject
	{
		private readonly IHandPlotNavigationProvider navigationProvider;
		private readonly IBaseStatsProvider baseStatsProvider;
		private ConfigHandPlotViewModel _configHandPlot;
		private HandPlotOptions _handPlotOptions;
		private HandPlotInfo _handPlotInfo;
		private bool _isExpandedView;
		private double _width;
		private double _minWidth;

		public HandPlotWindowViewModel(HandRecord hand, IHandPlotNavigationProvider navigationProvider, IBaseStatsProvider baseStatsProvider, HandPlotOptions options)
		{
			this.navigationProvider = navigationProvider;
			this.baseStatsProvider = baseStatsProvider;

			Options = options;

			HandPlotInfo = HandPlotInfo.FromHand(hand, baseStatsProvider);

			ConfigHandPlot = new ConfigHandPlotViewModel(ZenreVex.DataView.ConfigHandPlot.I, true, null);
			ConfigHandPlot.Changed += () =>
			{
				Options = ConfigHandPlot.GetModel().ToHandPlotOptions();
			};

			// The field is set directly because the setter only updates the layout when the value
			// changes; the explicit UpdateLayout call below applies the layout for either starting
			// value.
			_isExpandedView = ZenreVex.DataView.ConfigHandPlot.I.IsHandWithNotesExpanded &&
				Workflow.Get<RemarkedHandsRepository>().HasRemarks(hand.Room, hand.GameNumber);

			UpdateLayout(IsExpandedView);
		}

		public ConfigHandPlotViewModel ConfigHandPlot
		{
			get => _configHandPlot;
			set
			{
				_configHandPlot = value;
				RaisePropertyChanged(nameof(ConfigHandPlot));
			}
		}

		public HandPlotOptions Options
		{
			get => _handPlotOptions;
			set
			{
				_handPlotOptions = value;
				RaisePropertyChanged(nameof(Options));
			}
		}

		/// <summary>
		/// A new command is built on every read, and whether it can run is decided by the
		/// navigation provider.
		/// </summary>
		public ICommand NextHandCommand => new RelayCommand(NextHand, navigationProvider.HasNextHand);

		public ICommand PreviousHandCommand => new RelayCommand(PrevHand, navigationProvider.HasPreviousHand);

		public HandPlotInfo HandPlotInfo
		{
			get => _handPlotInfo;
			set
			{
				_handPlotInfo = value;
				RaisePropertyChanged(nameof(HandPlotInfo));
			}
		}

		public bool IsExpandedView
		{
			get => _isExpandedView;
			set
			{
				if (_isExpandedView != value)
				{
					// The layout is updated before the field is stored, so UpdateLayout has to use
					// its argument and not the IsExpandedView property.
					IsExpandedView_Changed(value);
					_isExpandedView = value;
					RaisePropertyChanged(nameof(IsExpandedView));
				}
			}
		}

		public double Width
		{
			get => _width;
			set
			{
				_width = value;
				RaisePropertyChanged(nameof(Width));
			}
		}

		public double MinWidth
		{
			get => _minWidth;
			set
			{
				_minWidth = value;
				RaisePropertyChanged(nameof(MinWidth));
			}
		}

		private async void PrevHand()
		{
			// The provider call runs on a worker thread; a null result keeps the current hand on
			// screen.
			var hand = await Task.Run<HandRecord>(PreviousHand);
			if (hand != null)
			{
				HandPlotInfo = HandPlotInfo.FromHand(hand, baseStatsProvider);
			}
		}

		private async void NextHand()
		{
			var hand = await Task.Run<HandRecord>(NextHand2);
			if (hand != null)
			{
				HandPlotInfo = HandPlotInfo.FromHand(hand, baseStatsProvider);
			}
		}

		private void UpdateLayout(bool width)
		{
			// Each column is at least 300 wide, and the right column is the configured width
			// divided by the ratio; for example, width 400 and ratio 2 give an expanded width of
			// 400 + max(200, 300) = 700 and a collapsed width of 400.
			Width = width ? Math.Max(ZenreVex.DataView.ConfigHandPlot.I.HandViewColumnWidth, 300d) + Math.Max(ZenreVex.DataView.ConfigHandPlot.I.HandViewColumnWidth / ZenreVex.DataView.ConfigHandPlot.I.LeftToRightColumnWidthRatio, 300d) :
				Math.Max(ZenreVex.DataView.ConfigHandPlot.I.HandViewColumnWidth, 300d);

			MinWidth = 300 * (width ? 2 : 1);
		}

		private void IsExpandedView_Changed(bool value)
		{
			UpdateLayout(value);
		}

		private HandRecord PreviousHand()
		{
			return navigationProvider.PreviousHand();
		}

		private HandRecord NextHand2()
		{
			return navigationProvider.NextHand();
		}
	}
}
