/*
 * Loads replayer profiles, reports how many custom profiles exist to telemetry, then registers the
 * hand history display service.
 */
using Common;

namespace ZenreVex.Replayer
{
    public class ReplayerModule
    {
        public void Initialize()
        {
            ReplayerProfileRepository.LoadProfiles();
            Telemetry.Main.TrackMetric(TeleMetrics.ReplayerCustomProfilesCount, ReplayerProfileRepository.Profiles.Count);

            Workflow.RegisterInstance<IShowHandHistoryService>(new ShowHandHistoryService());
        }
    }
}
