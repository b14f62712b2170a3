using ZenreVex;

namespace App.Choices
{
    /// <summary>
    /// Puts what the licence gives into the telemetry context, under the program's own property
    /// names (trial, serial and subscription state, for the main product and for PokerMaster).
    /// </summary>
    public static class FeatureAccess
    {
        public static void Apply(LicenseInfo license)
        {
            var main = license.GetItem(LicenseProducts.Subscription);
            var pokerMaster = license.GetItem(LicenseProducts.PokerMaster);
            bool hasMain = license.Has(LicenseProducts.Subscription);
            bool hasPokerMaster = license.Has(LicenseProducts.PokerMaster);

            Telemetry.SetContextProperty(TeleProperties.HasSerialKey, !string.IsNullOrWhiteSpace(ConfigLicense.Instance.Serial));
            Telemetry.SetContextProperty(TeleProperties.HasActiveTrial, main?.IsTrial == true && hasMain);
            Telemetry.SetContextProperty(TeleProperties.HasExpiredTrial, main?.IsTrial == true && !hasMain);
            Telemetry.SetContextProperty(TeleProperties.HasActiveSubscription, main?.IsTrial == false && hasMain);
            Telemetry.SetContextProperty(TeleProperties.HasExpiredSubsctiption, main?.IsTrial == false && !hasMain);
            Telemetry.SetContextProperty(TeleProperties.HasActivePokerMasterSubscription, pokerMaster?.IsTrial == false && hasPokerMaster);
            Telemetry.SetContextProperty(TeleProperties.HasActivePokerMasterTrial, pokerMaster?.IsTrial == true && hasPokerMaster);
            Telemetry.SetContextProperty(TeleProperties.HasExpiredPokerMasterTrial, pokerMaster?.IsTrial == true && !hasPokerMaster);
        }
    }
}
