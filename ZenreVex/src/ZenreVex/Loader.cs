/*
 * Starts the application in a fixed order: admin check, pending or startup updates, license and
 * access rules, the native DLL folder, database preparation and migration, one-time update steps,
 * then service registration and the app bootstrapper. LoadAsync reports each phase through the
 * ILoadStatusObserver. It returns false when it shuts down early for missing admin rights or a
 * queued updater. ComponentLoad is a lighter path that starts the bundled database server when
 * needed and initializes startup, with no update or license steps. Both paths share
 * isApplicationClosing, which is set by the ApplicationClosing subscription made in ComponentLoad.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using ActionFiltering;
using App.Choices;
using Common;
using Common.CompositeEvents;
using Common.WinApiHelper;
using static Common.Workflow;
using ZenreVex.Asia.Config;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Model;
using ZenreVex.Properties;
using ZenreVex.Updater;
using UpToYou.Client;
using UpToYou.Core;
using ApplicationHelper = ZenreVex.Common.ApplicationHelper;

namespace ZenreVex
{
    public class Loader
    {
	    /// <summary>
	    /// Set only by OnApplicationClosing and read in LoadAsync's catch block, where it turns a
	    /// failure during shutdown into a false result instead of a rethrow.
	    /// </summary>
	    private static bool isApplicationClosing;

	    public static async Task<bool> LoadAsync(ILoadStatusObserver observer)
	    {
		    try
		    {
			    LogSessions.Enable();
			    LogSessions.OnStart();

			    if (!WindowsRolesHelper.IsAdministrator())
			    {
				    MessageBox.Show(Properties.Loader.RunApplicationFromAdministrator);
				    Telemetry.Main.TrackEvent(TeleEvents.RunNotFromAdmin);

				    ApplicationHelper.ShutDown();
				    return false;
			    }

			    observer.OnStatusChanged(Properties.Loader.CheckingForUpdates);

			    // A queued updater takes precedence: it is launched and this process exits before
			    // any license or database work.
			    if (CheckForUpdatesModule.IsUpdateRunnerQueued())
			    {
				    LogSessions.Update.LogMessage(Properties.Loader.UpdateIsQueued);

				    Runner.RunUpdater();

				    ApplicationHelper.ShutDown();
				    return false;
			    }

			    await UpdateModule.CheckStartupUpdateAsync(new StartupUpdatesObserver(observer));

			    observer.OnStatusChanged(Properties.Loader.ConnectingToServer);

			    await LicenseProvider.LoadAsync();

			    // The same license object feeds both guards and FeatureAccess, so every access
			    // rule comes from one read of the license data.
			    LicenseInfo license = LicenseInfo.Create(LicenseProvider.GetLicenseData(), LicenseProducts.All);
			    AccessGuard.Apply(license);
			    AccessGuard.Enforce(license);
			    FeatureAccess.Apply(license);

			    // The config is written only when the flag changes from false to true. It is never
			    // reset here, even if a later license lacks the product.
			    if (license.HasProductOrUpgrade() && !ConfigAsia.Instance.IsRelevantToUser)
			    {
				    ConfigAsia.Instance.IsRelevantToUser = true;
				    ConfigAsia.Instance.Save();
			    }

			    // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so native libraries
			    // resolve from the matching x64 or x86 subfolder of the current directory.
			    string path = Path.Combine(Environment.CurrentDirectory, IntPtr.Size == 8 ? "x64" : "x86");

			    // A false result carries its Win32 error code into the exception message, which
			    // then reaches the catch below.
			    if (!SafeNativeMethods.SetDllDirectory(path))
			    {
				    throw new InvalidOperationException(
					    $"Failed to Load.SetDllDirectory \"{path}\": {SafeNativeMethods.GetLastError()}");
			    }

			    observer.OnStatusChanged(Properties.Loader.ConnectingToDatabase);

			    LogSessions.Config.LogDouble("Desktop DPI scaling factor", SafeNativeMethods.GetDesktopScalingFactor());

			    LogSessions.Config.LogString(nameof(ConfigDbServer), JsonHelper.Serialize(ConfigDbServer.I));
			    LogSessions.Config.LogString(nameof(ConfigGameTypes), JsonHelper.Serialize(ConfigGameTypes.I));

			    await DatabaseLoader.LoadAsync(observer);

			    if (ConfigDbServer.I.IsUsingCustomServer == false)
			    {
				    // A rebuild happens only when the database exists but is not marked as built.
				    // Missing database: false, so it is left to CreateDatabaseIfNotExists.
				    // Existing and built: false, so it is kept. Existing but unbuilt: it is
				    // dropped, then recreated.
				    bool needsRebuild = await Task.Run(() =>
					    PgDatabaseHelper.DatabaseExists(ConfigDbServer.I.DatabaseName,
						    ConfigDbServer.I.ServerConnection) &&
					    !DatabaseService.IsBuilt(ConfigDbServer.I.ServerConnection,
						    ConfigDbServer.I.DatabaseName));

				    if (needsRebuild)
				    {
					    PgDatabaseHelper.DropDatabase(ConfigDbServer.I.ServerConnection,
						    ConfigDbServer.I.DatabaseName);
				    }

				    await DatabaseLoader.CreateDatabaseIfNotExists(ConfigDbServer.I.DatabaseName,
					    ConfigDbServer.I.ServerConnection, observer);
			    }

			    // Assigned after creation, so UpdateDatabase and every later query use the
			    // connection from ConfigDbServer.I.
			    ConnectionProvider.IConnectionProvider = ConfigDbServer.I;

			    await Task.Factory.StartNew(DatabaseService.UpdateDatabase);

			    string pgVersion = PgDatabaseHelper.GetVersion();
			    LogSessions.Database.LogString("PostgreSQL version", pgVersion);
			    Telemetry.SetContextProperty(TeleProperties.PgVersion, pgVersion);

			    observer.OnStatusChanged(Properties.Loader.LoadingApplication);

			    // StartupModule initialization runs first on the background task, then the
			    // one-time update steps run one after another in the listed order.
			    await Task.Factory.StartNew(() =>
			    {
				    new StartupModule().Initialize2(null);

				    UpdateFirstRunner.Run(new Update3_1_17());
				    UpdateFirstRunner.Run(new Update3_2_1_208());
				    UpdateFirstRunner.Run(new Update3_2_2_100());
				    UpdateFirstRunner.Run(new Update3_2_6_13());
				    UpdateFirstRunner.Run(new Update3_2_6_15());
				    UpdateFirstRunner.Run(new Update3_3_1_7());
			    });

			    StartupModule.ApplyFontDefaults();

			    ModelModule.RemoveHighlyLockedMultiEntities<HudProfile>();
			    ModelModule.RemoveHighlyLockedMultiEntities<PopupProfile>();

			    await Task.Run(() => new WorkflowBootstrapper().RegisterServices());
			    await Task.Run(() => new AppBootstrapper().Run());
			    return true;
		    }
		    catch (Exception)
		    {
			    // Exceptions raised after the application began closing are swallowed. Any other
			    // failure propagates to the caller.
			    if (isApplicationClosing)
			    {
				    return false;
			    }

			    throw;
		    }
	    }

	    public static void ComponentLoad()
	    {
		    LogSessions.Enable();
		    LogSessions.OnStart();

		    new Common.CommonModule().Initialize();

		    EventAggregator.GetEvent<ApplicationClosing>().Subscribe(OnApplicationClosing);

		    // The bundled server is started only when no active server is found for the configured
		    // data directory.
		    if (PgBundledServerHelper.IsServerActive(ConfigDbServer.I.DataDirectory, LogSessions.Database) == false)
		    {
			    PgBundledServerHelper.StartServer(ConfigDbServer.I.DataDirectory,
				    ConfigDbServer.I.BundledServerConnection.Port);
		    }

		    ConnectionProvider.IConnectionProvider = ConfigDbServer.I;

		    ModelModule.LoadProtoMetadata();

		    new StartupModule().Initialize2(null);

		    StartupModule.ApplyFontDefaults();
	    }

	    /// <summary>
	    /// Turns update callbacks into status messages for the loading screen; the update and
	    /// progress arguments are ignored.
	    /// </summary>
	    private class StartupUpdatesObserver : ICheckStartupUpdatesObserver
	    {
		    private readonly ILoadStatusObserver observer;

		    public StartupUpdatesObserver(ILoadStatusObserver observer)
		    {
			    this.observer = observer;
		    }

		    public void OnRequiredUpdate(Update update, ProgressContext progress = null)
		    {
			    observer.OnStatusChanged(Properties.Loader.DownloadingAndInstallingRequiredUpdate);
		    }

		    public void OnAutoUpdate(Update update, ProgressContext progress = null)
		    {
			    observer.OnStatusChanged(Properties.Loader.DownloadingAndInstallingAutoUpdate);
		    }
	    }

	    private static void OnApplicationClosing(object sender)
	    {
		    isApplicationClosing = true;
	    }
    }
}
