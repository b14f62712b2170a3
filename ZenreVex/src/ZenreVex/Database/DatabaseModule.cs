/*
 * Initialize sets up the database layer at startup. It first runs the schema update and makes sure
 * the large-objects table exists, then builds the notes, color-marker, statistics, cache,
 * duplicate-check, player and tournament objects and registers each one with Workflow so other
 * code can look them up. Both color-marker repositories call LoadAll before they are registered.
 * Player base stats, players and tournament info are loaded on background tasks only when the
 * static flags allow it. The last step reports the database hand count through telemetry.
 */
using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Gurock.SmartInspect;

namespace ZenreVex.Database
{
    public class DatabaseModule
    {
        /// <summary>
        /// Both flags are read only inside Initialize, so they must be set before it runs. Setting
        /// one to false skips the background load, but the repository is still created and
        /// registered.
        /// </summary>
        public static bool LoadPlayersBaseStats = true;
        public static bool LoadTournamentInfo = true;

        public void Initialize()
        {
            // The schema update and table creation happen before any repository below is
            // constructed or loaded.
            UpdateDbHelper.Update();

            LargeObjectsTableHelper.CreateTableIfNotExists();

            // One PlayerNotesProvider instance is registered directly and is also wrapped by
            // AliasNotesProvider, so both share the same notes.
            PlayerNotesProvider pnp = new PlayerNotesProvider();
            Workflow.RegisterInstance(pnp);
            Workflow.RegisterInstance(new AliasNotesProvider(pnp));

            Workflow.RegisterInstance(new QuickNotesService());
            var colorMarkersRepository = new ColorMarkersRepository();
            colorMarkersRepository.LoadAll();
            Workflow.RegisterInstance(colorMarkersRepository);
            var aliasColorMarkersRepository = new AliasColorMarkersRepository();
            aliasColorMarkersRepository.LoadAll();
            Workflow.RegisterInstance(aliasColorMarkersRepository);

            var playersBaseStatsRepository = new PlayersBaseStatsRepository();
            Workflow.RegisterInstance(playersBaseStatsRepository);

            if (LoadPlayersBaseStats)
            {
                playersBaseStatsRepository.LoadInBackground();
            }

            var regHelper = new RegHelper();
            Workflow.RegisterInstance<IRegHelper>(regHelper);
            // ColorMarkersProvider takes both marker repositories and the reg helper, so all three
            // must be created above before this line.
            Workflow.RegisterInstance<IColorMarkersProvider>(new ColorMarkersProvider(colorMarkersRepository, aliasColorMarkersRepository, regHelper));

            // The same cache instance is registered under its concrete type and as
            // IPlayerStatisticsDataProvider, so both lookups resolve to one object. AliasPsdCache
            // wraps that same instance.
            var psdCache = new PsdCache {ClearOnManualImportStopped = true};
            Workflow.RegisterInstance(psdCache);
            Workflow.RegisterInstance((IPlayerStatisticsDataProvider)psdCache);
            Workflow.RegisterInstance(new AliasPsdCache(psdCache) { ClearOnManualImportStopped = true });

            Workflow.RegisterInstance(new GamenumbersDatabaseProvider());

            Workflow.RegisterInstance(new CheckDuplicates());

            var playersRepository = new PlayersRepository();
            Workflow.RegisterInstance(playersRepository);
            if (LoadPlayersBaseStats)
            {
                // The load is started and not awaited, so Initialize returns while players may
                // still be loading.
                Task.Factory.StartNew(playersRepository.Load);
            }

            TournamentInfoRepository tournamentInfoRepository = new TournamentInfoRepository();
            Workflow.RegisterInstance(tournamentInfoRepository);
            if (LoadTournamentInfo)
            {
                // Any exception from the tournament load is caught on the background task and
                // shown as a dialog that asks the user to rebuild stats.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        tournamentInfoRepository.Load();
                    }
                    catch (System.Exception)
                    {
                        Workflow.Get<IMessageDialogService>().ShowOkDialog("Failed to load tournaments data! Database is corrupted. Please, rebuild stats.");
                    }
                });
            }

            // PlayersRepository has already created and registered the one provider.
            Workflow.Get<ProcessedSummariesProvider>();

            Workflow.RegisterInstance<IDatabaseDialogService>(new DatabaseDialogServiceService());
            // The hand count is queried synchronously at the very end of Initialize.
            Telemetry.Main.TrackMetric(TeleMetrics.HandsInDatabaseTotal, DatabaseService.GetHandsCount());
        }
    }
}
