using System;
using System.Threading.Tasks;
using dralaNo.Client;
using dralaNo.Common;
using ZenreVex.Common;

namespace App.Choices
{
    /// <summary>
    /// Signs in at the licence server with the saved serial and keeps what the server answered.
    /// Without an answer (refused, unreachable) the data stay empty, which is the free version.
    /// </summary>
    public static class LicenseProvider
    {
        private static LoginAnswer _data = new LoginAnswer();

        private static TelvarelClient GetClient(string name, string serial)
        {
            DralaNoClient.ServerUrl = ConfigLicense.Instance.ServerUrl;
            return new TelvarelClient(name, serial, FingerPrint.GetFingerPrint());
        }

        public static async Task LoadAsync()
        {
            _data = new LoginAnswer();
            try
            {
                _data = await GetClient(ConfigLicense.Instance.Name, ConfigLicense.Instance.Serial).Login() ?? _data;
            }
            catch (Exception e)
            {
                LogSessions.Main.LogException("LicenseProvider.LoadAsync", e);
            }
        }

        public static LoginAnswer GetLicenseData() => _data;

        /// <summary>
        /// The licence as the loaded data give it at this moment.
        /// </summary>
        public static LicenseInfo A() => LicenseInfo.Create(_data, LicenseProducts.All);

        /// <summary>
        /// Tells the server that PokerMaster is used on this installation. A failure is logged only.
        /// </summary>
        public static async Task B()
        {
            try
            {
                await GetClient(ConfigLicense.Instance.Name, ConfigLicense.Instance.Serial).NotifyAsiaUsage();
            }
            catch (Exception e)
            {
                LogSessions.Main.LogException("LicenseProvider.B", e);
            }
        }

        /// <summary>
        /// Registers name and serial at the server. Only when the server accepts them are they saved
        /// and the licence loaded again and applied.
        /// </summary>
        public static async Task<bool> RegisterAsync(string name, string serial)
        {
            try
            {
                if (!await GetClient(name, serial).Register())
                    return false;
            }
            catch (Exception e)
            {
                LogSessions.Main.LogException("LicenseProvider.RegisterAsync", e);
                return false;
            }

            ConfigLicense.Instance.Name = name;
            ConfigLicense.Instance.Serial = serial;
            ConfigLicense.Instance.Save();
            await LoadAsync();
            AccessGuard.Apply(A());
            return true;
        }
    }
}
