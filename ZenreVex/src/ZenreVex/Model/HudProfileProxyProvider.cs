using System.Collections.Generic;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Hands out one shared reference to each HudProfile by id. A saved profile is put into the same
    /// reference, a deleted one leaves it null, so holders of the reference always see the profile
    /// as it is stored.
    /// </summary>
    public class HudProfileProxyProvider
    {
        private readonly Dictionary<int, ObjectReference<HudProfile>> references = new Dictionary<int, ObjectReference<HudProfile>>();

        public HudProfileProxyProvider()
        {
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<HudProfile>>().Subscribe(profile => Set(profile.Id, profile));
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<HudProfile>>().Subscribe(profile => Set(profile.Id, null));
        }

        /// <summary>
        /// The reference holds null when no profile has this id.
        /// </summary>
        public ObjectReference<HudProfile> GetProxyReference(int profileId)
        {
            lock (references)
            {
                if (!references.TryGetValue(profileId, out var reference))
                    references.Add(profileId, reference = new ObjectReference<HudProfile>(profileId.FindEntity<HudProfile>()));
                return reference;
            }
        }

        private void Set(int profileId, HudProfile profile)
        {
            lock (references)
            {
                if (references.TryGetValue(profileId, out var reference))
                    reference.Value = profile;
            }
        }
    }
}
