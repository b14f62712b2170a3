using System;
using System.Threading;
using dralaNo.Common;
using ZenreVex.Poker;

namespace App.Choices
{
    /// <summary>
    /// The gates the features ask. They answer from the licence last applied; before any is
    /// applied, and without a licence, every gate is locked (the free version).
    /// </summary>
    public static class AccessGuard
    {
        public static LicenseInfo License { get; private set; } = LicenseInfo.Create(new LoginAnswer(), LicenseProducts.All);

        private static Timer expiryTimer;

        public static void Apply(LicenseInfo license) => License = license;

        /// <summary>
        /// Keeps the gates in step with the clock while the program runs: when the first product or
        /// pack of the licence runs out, the licence is built again from the loaded data and applied.
        /// </summary>
        public static void Enforce(LicenseInfo license)
        {
            expiryTimer?.Dispose();
            expiryTimer = null;
            if (license.NextExpiry is DateTime expiry)
            {
                var due = Math.Min(Math.Max((expiry - DateTime.UtcNow).TotalMilliseconds, 0), int.MaxValue);
                expiryTimer = new Timer(_ =>
                {
                    var renewed = LicenseProvider.A();
                    Apply(renewed);
                    Enforce(renewed);
                }, null, (long)due, Timeout.Infinite);
            }
        }

        public static bool IsActive() => License.Has(LicenseProducts.Subscription);

        public static bool IsTier2() => IsActive() && License.Has(LicenseProducts.Tier2);

        public static bool HasRangeResearchAccess() => License.Has(LicenseProducts.RangeResearch);

        public static bool IsMacrosEnabled() => IsTier2();

        public static bool IsAutoHudAvailable() => IsTier2();

        public static bool NeedsHudAdjustment() => !IsActive();

        public static bool HitsLowWinRateLimit() => !IsActive();

        /// <summary>
        /// PokerMaster tables need the PokerMaster product, the others the subscription.
        /// </summary>
        public static bool IsStatisticsAllowed(HandModels.HandRecord table) =>
            table.GetRoom() == Rooms.PokerMaster ? License.Has(LicenseProducts.PokerMaster) : IsActive();

        public static bool IsPlayerAvailable(HandModels.HandRecord table) => IsStatisticsAllowed(table);

        /// <summary>
        /// Whether the pack is purchased and still valid.
        /// </summary>
        public static bool A(string packId) => License.HasPack(packId);

        /// <summary>
        /// A purchased pack that is not on trial: its entities may be edited.
        /// </summary>
        public static bool IsPro(string packId) => License.C.Exists(p => p.Name == packId && !p.IsTrial);
    }
}
