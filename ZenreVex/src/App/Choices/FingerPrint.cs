using System;
using System.Security.Cryptography;
using System.Text;

namespace App.Choices
{
    /// <summary>
    /// An id of this machine and Windows user that stays the same across runs: a hash of the
    /// machine name, user name, processor count and system directory.
    /// </summary>
    public static class FingerPrint
    {
        private static readonly Lazy<string> Value = new Lazy<string>(() =>
        {
            var source = string.Join("|", Environment.MachineName, Environment.UserName,
                Environment.ProcessorCount, Environment.SystemDirectory);
            using (var sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(source)), 0, 16).Replace("-", "");
        });

        public static string GetFingerPrint() => Value.Value;
    }
}
