using System;
using System.Security.Cryptography;
using System.Text;

namespace AlvaVel.Helpers
{
    /// <summary>
    /// Symmetric encryption for the SMS between partners: AES-256 (CBC, PKCS7). Key
    /// and IV are derived from the key text with PBKDF2, so the same text with
    /// the same key always gives the same result; that way sender and receiver derive the same
    /// key (SendSMS encrypts the key with itself). The result is Base64,
    /// so that it can be sent as SMS text.
    /// </summary>
    public static class Crypto
    {
        static readonly byte[] Salt = Encoding.UTF8.GetBytes("AlvaVel.EUSCrypt");
        const int Iterations = 1000;

        public static string Encrypt(string text, string key)
        {
            using (Aes aes = CreateAes(key))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Throws on a wrong key or a damaged text (FormatException or
        /// CryptographicException); the callers catch that.
        /// </summary>
        public static string Decrypt(string text, string key)
        {
            using (Aes aes = CreateAes(key))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        static Aes CreateAes(string key)
        {
            byte[] material = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(key), Salt, Iterations, HashAlgorithmName.SHA256, 48);
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = material.AsSpan(0, 32).ToArray();
            aes.IV = material.AsSpan(32, 16).ToArray();
            return aes;
        }
    }
}
