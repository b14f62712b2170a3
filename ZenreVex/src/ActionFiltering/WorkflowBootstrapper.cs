/*
 * Registers the shared services that other classes fetch through Workflow. It has to run before
 * any LiveHandProcessor is built, because that class reads LiveHandAutoImporter at construction.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.PokerMaster.Helpers;
using CalsaLiaTrafficBridge;

namespace ActionFiltering
{
    public class WorkflowBootstrapper
    {
        public void RegisterServices()
        {
            Workflow.RegisterInstance(new LiveHandAutoImporter());
            // The same cache instance is registered and also given to the UUID provider, so both
            // work on one cache.
            var pmHeroUuidsCache = new PmHeroUuidsCache(LogSessions.PokerMaster);
            Workflow.RegisterInstance(pmHeroUuidsCache);
            Workflow.RegisterInstance(new PmHeroUuidFromTrafficProvider(pmHeroUuidsCache));
            Workflow.RegisterInstance(new SessionKeyStore(
                ZenreVex.Asia.Config.ConfigPokerMaster.Instance,
                new PmPacketDecryptor(),
                LogSessions.PokerMaster));
        }
    }
}
