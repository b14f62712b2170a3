using System.Collections.Generic;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Model
{
    /// <summary>
    /// Hands out one shared reference to each PopupProfile by id. A saved profile is put into the same
    /// reference, a deleted one leaves it null, so holders of the reference always see the profile
    /// as it is stored.
    /// </summary>
    public class PopupProfileProxyProvider
    {
        private readonly Dictionary<int, ObjectReference<PopupProfile>> references = new Dictionary<int, ObjectReference<PopupProfile>>();

        public PopupProfileProxyProvider()
        {
            Workflow.EventAggregator.GetEvent<MultiEntitySaved<PopupProfile>>().Subscribe(profile => Set(profile.Id, profile));
            Workflow.EventAggregator.GetEvent<MultiEntityDeleted<PopupProfile>>().Subscribe(profile => Set(profile.Id, null));
        }

        /// <summary>
        /// The reference holds null when no profile has this id.
        /// </summary>
        public ObjectReference<PopupProfile> GetProxyReference(int profileId)
        {
            lock (references)
            {
                if (!references.TryGetValue(profileId, out var reference))
                    references.Add(profileId, reference = new ObjectReference<PopupProfile>(profileId.FindEntity<PopupProfile>()));
                return reference;
            }
        }

        private void Set(int profileId, PopupProfile profile)
        {
            lock (references)
            {
                if (references.TryGetValue(profileId, out var reference))
                    reference.Value = profile;
            }
        }
    }
}
