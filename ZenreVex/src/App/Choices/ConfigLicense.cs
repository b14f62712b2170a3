using System;
using Common;

namespace App.Choices
{
    /// <summary>
    /// The licence settings in Config\License.cg: the registered name and serial key, and the
    /// address of the licence server. Runs and tests keep that address on this machine, where the
    /// stand-in of stubs/LicenseServer answers (it refuses every licence).
    /// </summary>
    [Serializable]
    public class ConfigLicense : SingleFileObject<ConfigLicense>
    {
        private static ConfigLicense _i;
        public static ConfigLicense Instance => _i ?? (_i = new ConfigLicense().Load());

        public string ServerUrl = "http://127.0.0.1:8777/api";
        public string Name;
        public string Serial;

        public ConfigLicense() : base(new SaveLoadObjectXML(), Environment.CurrentDirectory + "\\Config\\License.cg")
        {
        }
    }
}
