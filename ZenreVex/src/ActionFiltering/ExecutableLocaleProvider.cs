using System;
using System.Diagnostics;
using ZenreVex.Integration.Services;

namespace ActionFiltering
{
    /// <summary>
    /// The language written in the version resource of the client's executable; null when the
    /// process can't be read or its file names no language.
    /// </summary>
    public class ExecutableLocaleProvider : IClientLocaleProvider
    {
        public string GetClientLocale(Process process)
        {
            try
            {
                var language = process.MainModule?.FileVersionInfo.Language;
                return string.IsNullOrEmpty(language) ? null : language;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
