/*
 * The main application window and its view model. The window hooks its Win32 message loop and
 * waits until loading has finished plus five seconds before it accepts WM_COPYDATA messages from
 * external programs. The dwData tag on each message picks the sending program and the text
 * encoding. The decoded text goes to OnMsgReceived, or for one tag to OnPartyCaptionMsgReceived;
 * both build numbered message sequences and hand them to the HudManager. Closing the window shuts
 * down the application, and a timer flushes telemetry every 30 seconds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Common;
using Common.CompositeEvents;
using Gurock.SmartInspect;
using CalsaLia.Properties;
using ZenreVex;
using ZenreVex.Asia.Config;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.Database;
using ZenreVex.FilterEditor;
using ZenreVex.Hud;
using ZenreVex.Hud.Indicators;
using ZenreVex.Import;
using ZenreVex.Integration.Services;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;
using static ZenreVex.Telemetry;
using MaterialBrataRo;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.Practices.Prism.Events;
using UpToYou.Client.Wpf;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using Timer = System.Timers.Timer;

#pragma warning disable 162

namespace CalsaLia
{
	/// <summary>
	///     Interaction logic for MainWindow.xaml
	/// </summary>
	public sealed partial class MainWindow : MaterialWindow, IDisposable
	{
		/// <summary>
		/// Standard Win32 message id; WndProc inspects only messages with this id and lets all
		/// others pass.
		/// </summary>
		public const int WM_COPYDATA = 0x004A;
		/// <summary>
		/// Size in bytes of the shared Buffer; a payload larger than this makes Marshal.Copy throw,
		/// the exception is logged and the message is dropped.
		/// </summary>
		private const int SizeBuffer = 4096;
		/// <summary>
		/// Running count shared by both receive methods, incremented before use, so the first
		/// parsed message gets IndexOverall 2.
		/// </summary>
		private static int _msgIndex = 1;
		/// <summary>
		/// Passed with post-increment, so the first party caption hand gets index 1 and the next
		/// gets 2.
		/// </summary>
		private static int _partyMsgIndex = 1;
		/// <summary>
		/// Returned from WndProc as the reply to every message tagged with ValueFromSH, whether or
		/// not it was processed.
		/// </summary>
		private static nint ValueToSH = (nint) 0x0101;
		/// <summary>
		/// dwData tag that routes a message as SitMobster.
		/// </summary>
		private static nint ValueFromSH = (nint) 0x0101;
        
		/// <summary>
		/// Runs until Dispose; each tick calls Main.Flush.
		/// </summary>
		private readonly Timer _telemetryFlushTimer;
		/// <summary>
		/// One reusable buffer for every branch; each branch copies the payload and decodes it
		/// before the next message can overwrite it.
		/// </summary>
		private readonly byte[] Buffer = new byte[SizeBuffer];
		/// <summary>
		/// Stays false until OnLoaded completes, so copy-data messages that arrive earlier are
		/// ignored and not marked handled.
		/// </summary>
		private bool _allowProcessMessages;
		private bool _IsDisposed;
		private IDynamicHandHelper _partyCaptionDynamicHandHelper = new DynamicHandHelperPartyCaption(new HeroNameProviderFromAutoImport(Rooms.PartyPoker));
        
		private IRegHelper _iRegHelper = Workflow.Get<IRegHelper>();
		private HudManager _hudManager = Workflow.Get<HudManager>();
		private CalsaLiaApiActivityMonitor _calsaliaApiActivityMonitor = Workflow.Get<CalsaLiaApiActivityMonitor>();
		private DateTime _lastReceivedMsgTime = DateTime.MinValue;
		/// <summary>
		/// Holds the time of the last message per table handle, used to space out messages that
		/// arrive on the same table within 1 ms.
		/// </summary>
		private readonly Dictionary<nint, DateTime> _lastMessagesByTable = new(); // for delay adding

		public MainWindow()
		{
			InitializeComponent();
            
			Application.Current.MainWindow = this;
			ResizeMode = ResizeMode.CanMinimize;
			var area = WorkingAreaProvider.GetMonitorAreaUnderMouse();
			// Smaller monitors get a smaller window; for example, a 1280x1024 working area yields
			// a 1000x800 window that is then moved to fit.
			if (area.Width < 1300 || area.Height < 1000)
			{
				Width = Math.Min(area.Width, 1000);
				Height = Math.Min(area.Height, 800);
				WindowPositionHelper.MoveWindowToFitMonitor(this);
			}
			Closing += OnClosing;
			Loaded += OnLoaded;
            
			_telemetryFlushTimer = new Timer(30000); //30 seconds
			// System.Timers.Timer raises Elapsed on a thread-pool thread, so the flush runs off
			// the UI thread.
			_telemetryFlushTimer.Elapsed +=  (s, e) => Main.Flush();
			_telemetryFlushTimer.Start();
            
			// Asks for confirmation only while a manual import runs or an editor window is open;
			// any answer except Yes, Cancel included, keeps the window open.
			OnCloseButtonClick += () =>
				{
					var importStateProvider = Workflow.Get<ImportStateProvider>();
					var importBeingRunning = importStateProvider?.IsManualImportRunning == true;
					var editorsOpened = AppWindowsHelper.FindWindows(x => x is EditorWindow || x is FilterEditorWindow || x is MultiEntityEditorWindow).Any();
					if ((importBeingRunning || editorsOpened) && Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(ZenreVex.Properties.MainWindow.AreYouSureYouWantCloseApp, false) != MessageBoxResult.Yes)
						return;
					Close();
				};
		}

		// We do not want the user to be able to close the window undefinetly. The application must quit once the window is closed.
		private void OnClosing(object sender, CancelEventArgs e)
		{
			// The guard keeps ShutDown from being called a second time while a shutdown is already
			// under way.
			if (!ApplicationHelper.IsShuttingDown)
				ApplicationHelper.ShutDown();
		}

		private async void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribing first makes the startup work below run only once.
			Loaded -= OnLoaded;
            
			// The flush and the ApplicationLoaded publish run on a background task; the await
			// returns to the UI thread before the news feed loads.
			await Task.Factory.StartNew(() =>
			{
				Main.Flush();
				Workflow.EventAggregator.GetEvent<ApplicationLoaded>().Publish(null);
			});
			await ((MainWindowViewModel) DataContext).NewsFeed.LoadAsync();
            
			// Message processing is enabled five seconds after the news feed finishes loading,
			// inside the delay's continuation.
			await Task.Delay(5000).ContinueWith(_ => _allowProcessMessages = true);
            
			LogSessions.Main.LogMessage("MAIN WINDOW LOADED");
		}


		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			// The HwndSource exists only once the source is initialized, which is why the hook is
			// added here and not in the constructor.
			var source = PresentationSource.FromVisual(this) as HwndSource;
			source.AddHook(WndProc);
		}

		[Obfuscation(Exclude = true)]
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam,
			ref bool handled)
		{
			try
			{
				// Any other message, and any copy-data message received before startup finishes,
				// falls through to the final return of zero with handled unchanged.
				if (msg == WM_COPYDATA && _allowProcessMessages)
				{
					// lParam points to the sender's structure, which is valid only while this
					// message is being processed, so each branch copies the data out at once.
					var copyData = (COPYDATASTRUCT) Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));

					if (copyData.dwData == new IntPtr(0x42)
					) // PARTY CAPTION; 0x42==66
					{
						// cbData counts bytes and UTF-16 uses two per character; 10 bytes give 5
						// characters, and an odd byte count drops the last byte.
						var onMsgReceived = Marshal.PtrToStringUni(copyData.lpData, copyData.cbData / 2);
                        
						OnPartyCaptionMsgReceived(onMsgReceived);
					}
					else if ((IntPtr) copyData.dwData == ValueFromSH)
					{
						if (!IntegratedMessagesHubState.IsActive) // integrated hub integration is more effective way
						{
							try
							{
								Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
								var strFromSH = Encoding.Unicode.GetString(Buffer, 0, copyData.cbData);
								OnMsgReceived(strFromSH, SideSoftware.SitMobster);
								// Handled is set only after a successful decode and dispatch; a
								// failure is logged here and the reply below is still returned.
								handled = true;
							}
							catch (Exception ex)
							{
								LogSessions.Hud.LogExceptionUnique("in MainWindow.WndProc", ex, level: Level.Warning);
							}
						}
						return ValueToSH;
					}
					else if (copyData.dwData == new IntPtr(0x51)
					) // AceMatrix; 0x51==81
					{
						if (!IntegratedMessagesHubState.IsActive) // integrated hub integration is more effective way
						{
							try
							{
								Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
								var msg2 = Encoding.Unicode.GetString(Buffer, 0, copyData.cbData);
								OnMsgReceived(msg2, SideSoftware.AceMatrix);
								handled = true;
							}
							catch (Exception ex)
							{
								LogSessions.Hud.LogExceptionUnique("in MainWindow.WndProc", ex, level: Level.Warning);
							}
						}
						// This fixed reply is returned for this tag even when the hub is active or
						// processing failed.
						return new IntPtr(82);
					}
					else if (copyData.dwData == new IntPtr(0x888) //2184
					) // custom calsalia dynamic hud message data
					{
						// This branch has no hub check and no local try; a failure is caught by
						// the outer handler, and handled stays false.
						Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
						var onMsgReceived = Encoding.Unicode.GetString(Buffer, 0, copyData.cbData);
						OnMsgReceived(onMsgReceived, SideSoftware.CalsaLia);
					}
					else if (copyData.dwData == new IntPtr(0x8882) // also custom, dec=34946
					) // custom calsalia dynamic hud message data 
					{
						Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
						var onMsgReceived = Encoding.Unicode.GetString(Buffer, 0, copyData.cbData);
						OnMsgReceived(onMsgReceived, SideSoftware.CalsaLiaPostFlop);
					}
					else if (copyData.dwData == new IntPtr(0xF117) // 61719
					) // custom calsalia dynamic hud message data 
					{
						Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
						var onMsgReceived = Encoding.Unicode.GetString(Buffer, 0, copyData.cbData);
						OnMsgReceived(onMsgReceived, SideSoftware.CalsaLiaNextHand);
					}
					else if (copyData.dwData == (IntPtr) 0x66
					) // Adv.Auto-Fold plugin for PartyPoker; 0x66 == 102
					{
						Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
						// ASCII decoding turns every byte above 127 into '?'.
						var onMsgReceived = Encoding.ASCII.GetString(Buffer, 0, copyData.cbData);
						OnMsgReceived(onMsgReceived, SideSoftware.AdvAutoFold);
					}
					else if (copyData.dwData == new IntPtr(0x102)
					) // custom calsalia dynamic hud message data for PartyPoker Table Caption, 0x102==258
					{
						if (!IntegratedMessagesHubState.IsActive) // integrated hub integration is more effective way
						{
							Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
							var onMsgReceived = Encoding.Unicode.GetString(Buffer, 0, copyData.cbData);
							OnMsgReceived(onMsgReceived, SideSoftware.PartyCaption);
						}
					}
					else if (copyData.dwData == new IntPtr(0x112) //0x112=274
					)
					{
						Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
						var onMsgReceived = Encoding.ASCII.GetString(Buffer, 0, copyData.cbData);
						OnMsgReceived(onMsgReceived, SideSoftware.SplitUiPlayer);
					}
                    
					else if (copyData.dwData == new IntPtr(0x113) //0x113=275
					)
					{
						Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
						var onMsgReceived = Encoding.ASCII.GetString(Buffer, 0, copyData.cbData);
						OnMsgReceived(onMsgReceived, SideSoftware.ChipzoneAutoPlayer);
					}
					else if (copyData.dwData == new IntPtr(0x200) //0x00000200 = 512.
					) // AirCallerFhUi
					{
						if (!IntegratedMessagesHubState.IsActive) // integrated hub integration is more effective way
						{
							Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
							// Windows-1252 decoding keeps bytes above 127 as Latin characters,
							// unlike the ASCII branches.
							var onMsgReceived = Encoding.GetEncoding(1252).GetString(Buffer, 0, copyData.cbData);
							OnMsgReceived(onMsgReceived, SideSoftware.AirCallerFhUi);
						}
					}
					else if (copyData.dwData == new IntPtr(0x120) //0x00000120 = 288.
					) // AirCaller 
					{
						if (!IntegratedMessagesHubState.IsActive) // integrated hub integration is more effective way
						{
							Marshal.Copy(copyData.lpData, Buffer, 0, copyData.cbData);
							var onMsgReceived = Encoding.ASCII.GetString(Buffer, 0, copyData.cbData);
							OnMsgReceived(onMsgReceived, SideSoftware.AirCaller);
						}
					}
				}
			} catch (Exception ex)
			{
				LogSessions.Hud.LogExceptionUnique("in MainWindow.WndProc", ex, level: Level.Warning);
			}
			// Zero is the reply for every path except the two branches that return earlier.
			return IntPtr.Zero;
		}

		/// <summary>
		/// Parses the text and drops it if it cannot be parsed or if EarlyActionsManager rejects
		/// it. It then builds a numbered sequence, spaces out bursts per table and passes the
		/// sequence to the HudManager unless the API monitor claims that table. Each exit path
		/// pairs EnterMethod with LeaveMethod.
		/// </summary>
		public void OnMsgReceived(string msg, SideSoftware sideSoftware)
		{
			LogSessions.Hud.EnterMethod("OnMsgReceived");
			try
			{
				var dynamicMessageData = DynamicMessageParser.Parse(msg, sideSoftware);
				if (dynamicMessageData == null)
				{
					LogSessions.Hud.LogError("Can't parse message " + sideSoftware.ToAbbr() + " = " + msg);
					LogSessions.Hud.LeaveMethod("OnMsgReceived");
					return;
				}
                
				_msgIndex++;
				LogSessions.Hud.LogString(sideSoftware.ToAbbr(), $"#{_msgIndex}, {dynamicMessageData}");
                
				_lastReceivedMsgTime = DateTime.Now;
                
				var earlyActions = (List<IDynamicMessageData>) null;
				// Returns false when the message has to be dropped; it can also output earlier
				// actions for the same game, which are logged and carried into the sequence.
				var isValid = EarlyActionsManager.OnMessageReceived(dynamicMessageData, out earlyActions);
                
				if (!isValid)
				{
					LogSessions.Hud.LogMessage(
						$"Action skipped because StartHand has not been received yet {dynamicMessageData}");
					LogSessions.Hud.LeaveMethod("OnMsgReceived");
					return;
				}
                
				if (earlyActions != null)
				{
					LogSessions.Hud.LogMessage(
						$"Early actions detected for gamenumber={dynamicMessageData.GameNumber}" +
						$"\n{earlyActions.AggregateToStr(x => x.ToString(), "\n")}");
				}
                
				// IndexOverall counts across all tables, while IndexOnTable comes from
				// DynamicMessagesIndexManager for this table handle.
				var sequence = new DynamicMessagesSequence(dynamicMessageData, earlyActions, sideSoftware, 0, 0)
                {
					IndexOverall = _msgIndex,
					IndexOnTable = DynamicMessagesIndexManager.GetIndexOnTable(dynamicMessageData.TableHwnd) 
                };
				// The stored time is refreshed before the comparison, which uses the old value: a
				// message 0.5 ms after the previous one on the same table blocks the calling
				// thread for 10 ms, and the time recorded is the one taken before the wait.
				if (_lastMessagesByTable.TryGetValue(sequence.TableHwnd, out var lastMessage))
				{
					_lastMessagesByTable[sequence.TableHwnd] = DateTime.Now;
					if ((DateTime.Now - lastMessage).TotalMilliseconds < 1)
						Task.Delay(10).Wait();
				}
				else
				{
					_lastMessagesByTable.Add(sequence.TableHwnd, DateTime.Now);
				}
                
				// While the API monitor reports this table as active, the message is logged and
				// dropped instead of reaching the HudManager.
				if (!_calsaliaApiActivityMonitor.IsApiActive(dynamicMessageData.TableHwnd))
				{
					_hudManager.OnDynamicMessagesReceived(sequence);
				} 
				else
				{
					LogSessions.Hud.LogMessage("Skipped dynamic message since CalsaLiaApi is active on the tableHwnd = " + dynamicMessageData.TableHwnd);
				}
			} catch (Exception e)
			{
				// The raw message is included in the log; LeaveMethod below still runs after an
				// exception.
				LogSessions.Hud.LogException("in MainWindow.OnMsgReceived\b" + msg, e);
			}
			LogSessions.Hud.LeaveMethod("OnMsgReceived");
		}

		public void OnPartyCaptionMsgReceived(string msg)
		{
			LogSessions.Hud.EnterMethod("OnPartyCaptionMsgReceived");
			try
			{
				// The helper returns null until it has a complete hand, and only then is a counter
				// incremented and the HudManager called.
				var hand = _partyCaptionDynamicHandHelper.OnReceived(msg);
				if (hand != null)
				{
					_msgIndex++;
                    
					// The raw caption text is wrapped as hand-history message data so the hand
					// carries its own sequence; unlike OnMsgReceived, IndexOnTable is not set
					// here.
					hand.DynamicMessage = new DynamicMessagesSequence(new DynamicHandHistoryMessageData{OriginalMessage = msg, GameNumber = hand.GameNumber, TableHwnd = hand.TableHwnd}, null, SideSoftware.PartyCaptionHandHistory, 0, 0)
                    {
						IndexOverall = _msgIndex
                    };
					_hudManager.OnPartyPokerDynamicHandReceived(hand, _partyMsgIndex++);
				}
			} catch (Exception e)
			{
				LogSessions.Hud.LogExceptionUnique($"in MainWindow.OnPartyCaptionMsgReceived\n{msg}", e, level: Level.Warning);
			}
			LogSessions.Hud.LeaveMethod("OnPartyCaptionMsgReceived");
		}


		#region Disposing

		/// <summary>
		/// Calling it again does nothing; the only resource it releases is the telemetry timer.
		/// </summary>
		public void Dispose()
		{
			if (_IsDisposed) return;
			_IsDisposed = true;

			_telemetryFlushTimer.Dispose();
		}
		
		#endregion


		/// <summary>
		/// Field order and types match the Win32 COPYDATASTRUCT layout that PtrToStructure reads;
		/// cbData is the payload length in bytes.
		/// </summary>
		public struct COPYDATASTRUCT
		{
			public readonly IntPtr dwData;
			public int cbData;
			public readonly IntPtr lpData;
		}
	}

	/// <summary>
	/// Binding source for the main window; every setter raises a property change, so replacing a
	/// child view model updates the bound view.
	/// </summary>
	public sealed class MainWindowViewModel : ObservableObject, IDisposable
	{
		private ZenreVex.NewsFeed.NewsFeedViewModel _NewsFeed = new();
		private ImportViewModel _ImportViewModel = new();
		private ZenreVex.Database.PlayersListViewModel _PlayersList = new();
		private PlayedHandsIndicatorViewModel _PlayedHandsIndicator = new();
		private ActionHelperIndicatorViewModel _PartyCaptionIndicator = new ActionHelperIndicatorViewModel(Rooms.PartyPoker, "PC", "PartyCaption");
		private ActionHelperIndicatorViewModel _IPokerToolsIndicator = new ActionHelperIndicatorByTableHwnd(Rooms.IPoker, "IPTools", "IPoker Tools");
		private NavigationMenuViewModel _NavigationMenu = new();
		private PokerMasterReloginRequiredIndicator _PokerMasterReloginRequiredIndicator = new();
		
		private ZenreVex.Updater.UpdatesMarkerViewModel _UpdatesMarker;
		private UpdatesViewModel _Updates;
		private bool _IsUpdatesShown;
		private bool _IsDisposed;

		public MainWindowViewModel()
		{
			// The marker receives SwitchLastUpdates as its callback, so clicking it shows or hides
			// the updates panel.
			UpdatesMarker = new ZenreVex.Updater.UpdatesMarkerViewModel(ZenreVex.Updater.UpdateModule.ApplicationUpdateContext,
				SwitchLastUpdates);

			// Each change of the ConfigAsia singleton replaces the license view model with a fresh
			// one, and the view is notified through the setter.
			Workflow.EventAggregator.GetEvent<SingletonChanged<ConfigAsia>>().Subscribe(_ => { LicenseViewModel = new LicenseViewModel(); });
		}

		public ZenreVex.NewsFeed.NewsFeedViewModel NewsFeed
		{
			get => _NewsFeed;
			set
			{
				_NewsFeed = value;
				RaisePropertyChanged(nameof(NewsFeed));
			}
		}

		public ImportViewModel ImportViewModel
		{
			get => _ImportViewModel;
			set
			{
				_ImportViewModel = value;
				RaisePropertyChanged(nameof(ImportViewModel));
			}
		}

		public ZenreVex.Database.PlayersListViewModel PlayersList
		{
			get => _PlayersList;
			set
			{
				_PlayersList = value;
				RaisePropertyChanged(nameof(PlayersList));
			}
		}

		public PlayedHandsIndicatorViewModel PlayedHandsIndicator
		{
			get => _PlayedHandsIndicator;
			set
			{
				_PlayedHandsIndicator = value;
				RaisePropertyChanged(nameof(PlayedHandsIndicator));
			}
		}

		public ActionHelperIndicatorViewModel PartyCaptionIndicator
		{
			get => _PartyCaptionIndicator;
			set
			{
				_PartyCaptionIndicator = value;
				RaisePropertyChanged(nameof(PartyCaptionIndicator));
			}
		}

		public ActionHelperIndicatorViewModel IPokerToolsIndicator
		{
			get => _IPokerToolsIndicator;
			set
			{
				_IPokerToolsIndicator = value;
				RaisePropertyChanged(nameof(IPokerToolsIndicator));
			}
		}

		public NavigationMenuViewModel NavigationMenu
		{
			get => _NavigationMenu;
			set
			{
				_NavigationMenu = value;
				RaisePropertyChanged(nameof(NavigationMenu));
			}
		}

		public PokerMasterReloginRequiredIndicator PokerMasterReloginRequiredIndicator
		{
			get => _PokerMasterReloginRequiredIndicator;
			set
			{
				_PokerMasterReloginRequiredIndicator = value;
				RaisePropertyChanged(nameof(PokerMasterReloginRequiredIndicator));
			}
		}

		public ZenreVex.Updater.UpdatesMarkerViewModel UpdatesMarker
		{
			get => _UpdatesMarker;
			set
			{
				_UpdatesMarker = value;
				RaisePropertyChanged(nameof(UpdatesMarker));
			}
		}

		public UpdatesViewModel Updates
		{
			get => _Updates;
			set
			{
				_Updates = value;
				RaisePropertyChanged(nameof(Updates));
			}
		}

		public bool IsUpdatesShown
		{
			get => _IsUpdatesShown;
			set
			{
				_IsUpdatesShown = value;
				RaisePropertyChanged(nameof(IsUpdatesShown));
			}
		}
		
		public LicenseViewModel LicenseViewModel
		{
			get => _LicenseViewModel;
			set
			{
				_LicenseViewModel = value;
				RaisePropertyChanged(nameof(LicenseViewModel));
			}
		}

		/// <summary>
		/// Created with the view model and replaced only by the ConfigAsia subscription.
		/// </summary>
		private LicenseViewModel _LicenseViewModel = new();

		/// <summary>
		/// Each read of the property returns a new command instance.
		/// </summary>
		public ICommand HideUpdatesCommand => new RelayCommand(() => { IsUpdatesShown = false; });

		/// <summary>
		/// On the first call it builds the updates view model from the first new update whose
		/// package name starts with "CalsaLia", or from null if there is none. Later calls only
		/// toggle IsUpdatesShown and never rebuild Updates, even if new updates arrive.
		/// </summary>
		private void SwitchLastUpdates()
		{
			if (Updates == null)
			{
				var updatePackage = ZenreVex.Updater.UpdateModule.ApplicationUpdateContext.NewUpdates
					.FirstOrDefault(x => x.PackageMetadata.Name.StartsWith("CalsaLia"));

				Updates = new UpdatesViewModel(ZenreVex.Updater.UpdateModule.ApplicationUpdateContext, LanguageHelper.GetLocale(ConfigLanguage.I.Language), updatePackage);
			}
			
			IsUpdatesShown = !IsUpdatesShown;
		}

		#region Disposing

		/// <summary>
		/// Repeated calls do nothing; only the news feed and the players list are disposed here.
		/// </summary>
		public void Dispose()
		{
			if (_IsDisposed) return;
			_IsDisposed = true;

			_NewsFeed.Dispose();

			_PlayersList.Dispose();
		}
		
		#endregion
	}

}
