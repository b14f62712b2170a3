/*
 * Logs the machine fingerprint, the license serial masked down to its last four characters, and
 * the machine name to the main log session.
 */
using System;
using ZenreVex;
using ZenreVex.Common;

namespace App.Choices
{
    public class DiagnosticsLogger
    {
        public void LogEnvironment()
        {
            LogSessions.Main.LogString("FingerPrint", FingerPrint.GetFingerPrint());
            LogSessions.Main.LogString("SerialKey", MaskSecret(ConfigLicense.Instance.Serial));
            LogSessions.Main.LogString("Environment.MachineName", Environment.MachineName);
        }

        private static string MaskSecret(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Four characters or fewer are all starred; a ten-character serial becomes six stars
            // plus its last four characters.
            if (value.Length <= 4)
            {
                return new string('*', value.Length);
            }
            return new string('*', value.Length - 4) + value.Substring(value.Length - 4);
        }
    }
}
