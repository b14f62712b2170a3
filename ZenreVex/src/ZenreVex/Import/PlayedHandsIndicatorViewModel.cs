/*
 * Drives a played-hands indicator. While auto import is started, each auto-imported hero hand
 * raises HandsPlayed, recomputes an hourly rate and makes the indicator visible and active. A
 * dispatcher timer marks it inactive once no hero hand has arrived for a set time.
 */
using System;
using System.Diagnostics;
using System.Windows.Threading;
using Common;
using HandModels;
using static Common.Workflow;

namespace ZenreVex.Import
{
	public class PlayedHandsIndicatorViewModel : ObservableObject
	{
		private bool _isVisible;
		private bool _isActive;
		private string _toolTip;
		private int _handsPlayed;
		private double _speed;
		public bool FirstHandPlayed;
		private readonly DispatcherTimer _updateTimer = new DispatcherTimer();

		/// <summary>
		/// Runs only while IsActive is true, so Speed counts active time only.
		/// </summary>
		private readonly Stopwatch _handsPlayedTimespan = new Stopwatch();
		private readonly object _sync = new object();

		private AutoImportWorker _autoImportWorker = Workflow.Get<AutoImportWorker>();
		private DateTime _firstHandPlayedTime;
		private DateTime _lastHandPlayerTime;

		/// <summary>
		/// 150000 ms is 2.5 minutes. Because it is checked every 30000 ms, inactivity shows 150 to
		/// 180 seconds after the last hand.
		/// </summary>
		public static int InactiveIntervalMs = 150000;
		public static int UpdateTimerIntervalMs = 30000;

		public PlayedHandsIndicatorViewModel()
		{
			EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
		}

		public bool IsVisible
		{
			get { return _isVisible; }
			set
			{
				_isVisible = value;
				RaisePropertyChanged(nameof(IsVisible));
			}
		}

		public bool IsActive
		{
			get { return _isActive; }
			set
			{
				// Only the false-to-true and true-to-false changes touch the stopwatch; setting
				// the same value again leaves it alone.
				if (!_isActive & value)
				{
					_handsPlayedTimespan.Start();
				}
				else if (_isActive && !value)
				{
					_handsPlayedTimespan.Stop();
				}

				_isActive = value;
				RaisePropertyChanged(nameof(IsActive));
			}
		}

		public string ToolTip
		{
			get { return _toolTip; }
			set
			{
				_toolTip = value;
				RaisePropertyChanged(nameof(ToolTip));
			}
		}

		public int HandsPlayed
		{
			get { return _handsPlayed; }
			set
			{
				_handsPlayed = value;
				RaisePropertyChanged(nameof(HandsPlayed));
			}
		}

		public double Speed
		{
			get { return _speed; }
			set
			{
				_speed = value;
				RaisePropertyChanged(nameof(Speed));
			}
		}

		public void OnHandAutoImported(HandRecord hand)
		{
			lock (_sync)
			{
				if (!hand.IsHero)
				{
					return;
				}

				if (AutoImportWorker.IsStarted)
				{
					// The timer is set up once, on the first hero hand.
					if (!FirstHandPlayed)
					{
						// we started to play
						_firstHandPlayedTime = DateTime.Now;
						FirstHandPlayed = true;

						// start timer
						_updateTimer.Interval = TimeSpan.FromMilliseconds(UpdateTimerIntervalMs);
						_updateTimer.Tick += (sender, e) => OnUpdateTimerTIck();
						_updateTimer.Start();
					}

					_lastHandPlayerTime = DateTime.Now;
					HandsPlayed++;
					// On the first hand IsActive is still false, so elapsed time is zero and Speed
					// is 0. For example, 40 hands over 0.5 active hours gives 80.
					Speed = _handsPlayedTimespan.Elapsed.TotalSeconds > 0.5 ? Math.Round(HandsPlayed / _handsPlayedTimespan.Elapsed.TotalHours) : 0;
					IsActive = true;
					IsVisible = true;
				}
			}
		}

		public void OnUpdateTimerTIck()
		{
			lock (_sync)
			{
				// Compares against the last hero hand; IsActive is set again by the next hand.
				if ((DateTime.Now - _lastHandPlayerTime).TotalMilliseconds >= InactiveIntervalMs)
				{
					IsActive = false;
				}
			}
		}
	}
}
