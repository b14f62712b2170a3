using System.Collections.Generic;
using Common;
using dralaNo.Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// The purchased-packs page of the settings: the packs still valid and those that have run out.
    /// </summary>
    public class PurchasedPackagesViewModel : ObservableObject
    {
        public PurchasedPackagesViewModel(List<LicensedItem> packs, List<LicensedItem> expiredPacks)
        {
            Packs = packs;
            ExpiredPacks = expiredPacks;
        }

        public List<LicensedItem> Packs { get; }

        public List<LicensedItem> ExpiredPacks { get; }
    }
}
