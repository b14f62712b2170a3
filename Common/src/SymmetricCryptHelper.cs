using System.IO;
using System.Security.Cryptography;

namespace Common
{
    /// <summary>AES (CBC, PKCS7 padding); a wrong key or IV makes Decrypt throw CryptographicException.</summary>
    public static class SymmetricCryptHelper
    {
        public static byte[] Encrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(key, iv))
                return Transform(data, encryptor);
        }

        public static byte[] Decrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(key, iv))
                return Transform(data, decryptor);
        }

        private static byte[] Transform(byte[] data, ICryptoTransform transform)
        {
            using (var output = new MemoryStream())
            {
                using (var crypto = new CryptoStream(output, transform, CryptoStreamMode.Write))
                    crypto.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }
    }
}
