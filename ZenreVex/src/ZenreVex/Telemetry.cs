/*
 * Sends usage telemetry through one shared Application Insights TelemetryClient. The static
 * constructor runs before the first use of any Telemetry member. It fills the client's context
 * with a fresh session id, the FingerPrint value as user and account id, the app version, UI
 * language, OS and primary screen size, then subscribes to the application-closing and
 * manual-import events. TrackEvent takes metrics as flat name/value pairs that GetMetrics folds
 * into a dictionary, and TrackEventOnce drops repeats for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using App.Choices;
using Common;
using Common.CompositeEvents;
using ZenreVex.Hud;
using ZenreVex.Import;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace ZenreVex
{
	public static class Telemetry {
		/// <summary>
		/// Shared by every helper here and returned from them so calls can be chained.
		/// </summary>
		public static TelemetryClient Main;
		/// <summary>
		/// Kept in memory only, so a restart lets each once-only event be sent again.
		/// </summary>
		public static HashSet<string> TrackedOneTimeEvents = new HashSet<string>();

		static Telemetry() {
			Main = new TelemetryClient();
			Main.InstrumentationKey = "YOUR_INSTRUMENTATION_KEY";
			// A new GUID on each process start, so each run is a separate session.
			Main.Context.Session.Id = Guid.NewGuid().ToString();
			Main.Context.User.Id = FingerPrint.GetFingerPrint();
			Main.Context.User.AccountId = Main.Context.User.Id;
			Main.Context.Component.Version = VersionHelper.CurrentVersionString;
			Main.Context.Device.Language = CultureInfo.InstalledUICulture.Name;
			Main.Context.Device.OperatingSystem = Environment.OSVersion.VersionString;
			Main.Context.Device.ScreenResolution = SystemParameters.PrimaryScreenWidth + "x" + SystemParameters.PrimaryScreenHeight;
			SetContextProperty(TeleProperties.FingerPrint, FingerPrint.GetFingerPrint());

			// Closing events carry the HUD's current properties; import events send no extra data.
			Workflow.EventAggregator.GetEvent<ApplicationClosing>().Subscribe(_ => Main.TrackEvent(TeleEvents.ApplicationClosing, HudTelemetry.GetProperties()));
			Workflow.EventAggregator.GetEvent<ManualImportStarted>().Subscribe(importerType => Main.TrackEvent(TeleEvents.ImportStarted));
		}

		/// <summary>
		/// Reads the arguments as alternating name and value, e.g. ("Errors count", 3, "Total
		/// hands", 500) gives {Errors count: 3, Total hands: 500}. Names must be strings and
		/// distinct, because the cast and Dictionary.Add throw otherwise, and an odd count runs
		/// past the end on the last name.
		/// </summary>
		private static Dictionary<string, double> GetMetrics(params object[] metrics) {
			// No metrics becomes null, which TrackEvent passes on as no measurements.
			if (metrics == null || metrics.Length == 0) {
				return null;
			}
			var metricsDict = new Dictionary<string, double>();
			for (var i = 0; i < metrics.Length; i += 2) {
				// Invariant culture makes a string value like "1.5" parse with a dot whatever the
				// machine locale.
				metricsDict.Add((string) metrics[i], Convert.ToDouble(metrics[i + 1], CultureInfo.InvariantCulture));
			}
			return metricsDict;
		}

		public static TelemetryClient SetContextProperty(string property, object value) {
			// Overwrites any earlier value for the same property and stores only its string form.
			Main.Context.Properties[property] = value.ToString();
			return Main;
		}

		public static TelemetryClient TrackEvent(string eventName, params object[] metrics) {
			Main.TrackEvent(eventName, null, GetMetrics(metrics));
			return Main;
		}

		/// <summary>
		/// Only the event name is checked, so a second call with different properties or metrics is
		/// still dropped.
		/// </summary>
		public static void TrackEventOnce(string eventName, Dictionary<string, string> properties = null, Dictionary<string, double> metrics = null) {
			if (!TrackedOneTimeEvents.Contains(eventName)) {
				TrackedOneTimeEvents.Add(eventName);
				Main.TrackEvent(eventName, properties, metrics);
			}
		}
	}

	/// <summary>
	/// Keys used with SetContextProperty; the text itself is what gets reported.
	/// </summary>
	public static class TeleProperties {
		//Const
		public static string FingerPrint = "Finger print";
		public static string SerialKey = "Serial key";
		public static string PosgressPasswordType = "Postgress password";

		//Variable
		public static string HasActiveTrial = "Has active trial";
		public static string HasExpiredTrial = "Has expired trial";
		public static string HasSerialKey = "Has Serial Key";
		public static string HasActiveSubscription = "Has active subscription";
		public static string HasExpiredSubsctiption = "Has expired subscription";
		public static string NLMaxBB = "NL max bb";
		public static string LimMaxBB = "LIM max bb";
		public static string TrnyMaxBuyIn = "Tourney max buy-in";
		public static string SideTrackerAIDatabase = "Side tracker ai database";
		public static string SideTrackerDatabase = "Side tracker database";
		public static string IsImporting = "Is importing";
		public static string PgVersion = "PostgreSQL version";
        public static string UsesPokerMaster = "Uses PokerMaster";
        public static string HasActivePokerMasterSubscription = "Has Active PokerMaster subscription";
        public static string HasActivePokerMasterTrial = "Has Active PokerMaster trial";
        public static string HasExpiredPokerMasterTrial = "Has Expired PokerMaster trial";
        public static string PokerMasterSubscriptionType = "PokerMaster subscription type";
    }

	/// <summary>
	/// Metric names for the name/value pairs given to TrackEvent.
	/// </summary>
	public static class TeleMetrics {
		public static string ApplicationLoadingTimeSec = "App loading (sec)";
		public static string PlayersInDatabaseCount = "Player in db count";
		public static string FirstActivePlayerHandsCount = "First active player hands count";
		public static string SecondActivePlayerHandsCount = "Second active player hands count";
		public static string ThirdActivePlayerHandsCount = "Third active player hands count";
		public static string ReplayerCustomProfilesCount = "Replayer custom profiles count";
		public static string HandsInDatabaseTotal = "Hands in db total";
		public static string TrialDaysLeft = "Trial days left";
		public static string DaysSubscriptionLeft = "Days subscription left";
		public static string DaysWhenSubscriptionExpired = "Days subscription expired";
		public static string DaysPokerMasterSubscriptionLeft = "Days PokerMaster subscription left";
		public static string DaysPokerMasterTrialLeft = "Days PokerMaster trial left";
		public static string MaxTablesCount = "Max tables count";
		public static string MostOftenTablesCount = "Most often tables count";
		public static string MainRoom = "Main room";
		public static string HandsPerSecond = "Hands per second";
		public static string TotalHands = "Total hands";
		public static string ErrorsCount = "Errors count";
		public static string AvailableMemoryMb = "Available memory (mb)";
		public static string UsedMemoryMb = "Used memory (mb)";
        public static string ConvertionFromOldTime = "Convertion from old (ms)";
    }

	/// <summary>
	/// Event names passed to TrackEvent and TrackEventOnce; the static constructor above sends
	/// ApplicationClosing and ImportStarted.
	/// </summary>
	public static class TeleEvents {
		public static string ApplicationStarted = "Application started";
		public static string MainWindowLoaded = "Main window loaded";
		public static string ConnectionToDbFailedOnStartUp = "Connection to db failed on startup";
		public static string StartupDbDialogFailed = "Database dialog failed on startup";
		public static string LoadingShutdownTimerElapsed = "Loading shut down timer elapsed";
		public static string ApplicationClosing = "Application closing";
		public static string HudShown = "Hud shown";
		public static string EditorOpened = "Editor opened";
		public static string FilterEditorOpened = "Filter editor opened";
		public static string CustomFilterTested = "Custom filter tested";
		public static string CustomFilterShownInEditorPreview = "Custom filter shown in editors preview";
		public static string ImportFromSideDatabaseStarted = "Import from side database started";
		public static string ImportStarted = "Import started";
		public static string LightImportCompleted = "Light import completed";
		public static string LightImportStopped = "Light import stopped";
		public static string BuildStatsCompleted = "Build stats completed";
		public static string BuildStatsStopped = "Build stats stopped";
		public static string MemoryLimitReahed = "Memory limit reached";
		public static string RunNotFromAdmin = "Run not from admin";
		public static string CalsaLiaApiDetected = "CalsaLia API usage detected";
		public static string NonAsianHUDOnVerticalTable = "Non asian HUD is shown on vertical table";
		public static string RoomClientStarted = "Room client started";
    }
}
