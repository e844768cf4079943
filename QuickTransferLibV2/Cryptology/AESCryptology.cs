using System;
using System.Security.Cryptography;
using System.Text;

namespace QuickTransferLibV2.Cryptology
{
    /// <summary>
    /// AES-256-CBC with key and IV both derived from the key text (SHA-256), so the same text and
    /// key always give the same Base64 result.
    /// </summary>
    public static class AESCryptology
    {
        public static string Encrypt(string plainText, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                byte[] data = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                return Convert.ToBase64String(aes.EncryptCbc(data, aes.IV));
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), aes.IV));
            }
        }

        private static Aes CreateAes(string key)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
            Aes aes = Aes.Create();
            aes.Key = hash;
            aes.IV = MD5.HashData(hash);
            return aes;
        }
    }
}
