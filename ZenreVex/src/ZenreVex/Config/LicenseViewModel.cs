using System;
using App.Choices;
using Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// The licence line of the main window: the free-version note, the trial's days left, the
    /// subscription's end, or that the trial or subscription has run out; and the text of the
    /// button that buys or extends it.
    /// </summary>
    public class LicenseViewModel : ObservableObject
    {
        public LicenseViewModel() : this(AccessGuard.License)
        {
        }

        public LicenseViewModel(LicenseInfo license)
        {
            var main = license.GetItem(LicenseProducts.Subscription);
            bool isValid = license.Has(LicenseProducts.Subscription);
            if (main == null)
                Text = Properties.License.CalsaLiaFreeVersion;
            else if (main.IsTrial)
                Text = isValid ? $"{Properties.License.DaysOfTrialLeft}: {Math.Ceiling((main.ValidUntil - license.CreatedAt).TotalDays)}" : Properties.License.TrialIsExpired;
            else
                Text = isValid ? $"{Properties.License.IsValidUntil} {main.ValidUntil.ToLocalTime():d}" : Properties.License.SubscriptionIsExpired;
            ButtonText = main == null || main.IsTrial ? Properties.License.Purchase : Properties.License.Extend;
        }

        public string Text { get; }

        public string ButtonText { get; }
    }
}
