using System.Security.Cryptography;
using System.Text;

namespace App.Choices
{
    /// <summary>
    /// Bytes of this install: the SHA-256 of its fingerprint (FingerPrint). They stay the same on
    /// every start on the same machine and user, so a share taken from them (the update ring,
    /// UpdateRingPolicy) does too.
    /// </summary>
    public static class D
    {
        public static byte[] A()
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(FingerPrint.GetFingerPrint()));
        }
    }
}
