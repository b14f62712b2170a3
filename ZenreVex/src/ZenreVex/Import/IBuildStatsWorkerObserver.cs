/*
 * Build-stats worker observer that adds player cache save events and a per-hand error callback to
 * the per-item callbacks for hand records.
 */
using HandModels;

namespace ZenreVex.Import
{
    public interface IBuildStatsWorkerObserver : IEnumerationWorkerObserver<HandRecord>
    {
         void OnPreviewSavePlayersCache();
         void OnPlayersCacheSaved();
         void OnErrorInHand(HandRecord hand);
    }
}
