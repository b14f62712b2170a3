/*
 * Registers the import providers and the auto-import worker as shared instances in Workflow. It
 * also arranges for unbuilt hands to be built after load, through Task.Run so the
 * ApplicationLoaded handler does not wait, and links hero-name settings to auto-import.
 */
using System.Threading.Tasks;
using Common;
using ZenreVex.Config;

namespace ZenreVex.Import
{
    public class ImportModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance<ILastHandsProvider>(new LastHandsProvider());
            Workflow.RegisterInstance(new PreparedFiltersRepository());
            Workflow.RegisterInstance<IUnbuiltHandsProvider>(new UnbuiltHandsProvider());
            Workflow.RegisterInstance(new UnbuiltTournamentSummariesProvider());
            Workflow.RegisterInstance(new ImportStateProvider());
            Workflow.RegisterInstance<IHandsOnTableProvider>(new HandsOnTableProvider());
            Workflow.RegisterInstance(new HandsCounterDataProvider());

            Workflow.RegisterInstance(new AutoImportWorker());
            // Hands stored but not built yet are built once the application has loaded.
            Workflow.EventAggregator.GetEvent<ApplicationLoaded>().Subscribe(h => Task.Run(() => BuildStatsWorker.StartIfUnbuiltHands()));

            ConfigHeronames.I.SubscribeToAutoImport();
        }
    }
}
