using System;
using System.Security.Cryptography;
using System.Text;

namespace AlvaVel.Helpers
{
    /// <summary>
    /// Symmetrische Verschlüsselung für die SMS zwischen Partnern: AES-256 (CBC, PKCS7). Schlüssel
    /// und IV werden mit PBKDF2 aus dem Schlüsseltext abgeleitet, daher liefert derselbe Text mit
    /// demselben Schlüssel immer dasselbe Ergebnis; Sender und Empfänger leiten so den gleichen
    /// Schlüssel ab (SendSMS verschlüsselt den Schlüssel mit sich selbst). Das Ergebnis ist Base64,
    /// damit es als SMS-Text verschickt werden kann.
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
        /// Wirft bei falschem Schlüssel oder beschädigtem Text (FormatException oder
        /// CryptographicException); die Aufrufer fangen das ab.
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
