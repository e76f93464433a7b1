/*
 * Turns a value into URL-safe text and back. Both directions rebuild the same AES key and IV from
 * the configured passphrase through PBKDF2 (Rfc2898DeriveBytes). Decrypt therefore only reverses
 * Encrypt while the QueryStringKey setting is unchanged.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace Jalsano.Security
{
    /// <summary>Encrypts values that travel in a query string (such as ?ID=) and decrypts them,
    /// with AES under a key made from the QueryStringKey setting; the text is URL-safe base64.</summary>
    public static class QueryStringCrypto
    {
        private static Aes Create()
        {
            Aes aes = Aes.Create();
            // The key and the IV come from one derivation stream: the first 32 bytes become the
            // key and the next 16 the IV. Salt and iteration count are fixed, so the same input
            // always gives the same output text.
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(ConfigurationManager.AppSettings["QueryStringKey"], Encoding.UTF8.GetBytes("Form24QSalary"), 1000))
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
            }
            return aes;
        }

        public static string Encrypt(string value)
        {
            using (Aes aes = Create())
            {
                byte[] plain = Encoding.UTF8.GetBytes(value);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                // '+' and '/' become '-' and '_', and the '=' padding is dropped, so the text can
                // go into a query string without escaping.
                return Convert.ToBase64String(cipher).Replace('+', '-').Replace('/', '_').TrimEnd('=');
            }
        }

        public static string Decrypt(string value)
        {
            string base64 = value.Replace('-', '+').Replace('_', '/');
            // Padding is restored before decoding. A length of 22 gives (4 - 2) % 4 = 2, so two
            // '=' are added; a length of 24 gives 0, so none are added.
            byte[] cipher = Convert.FromBase64String(base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '='));
            using (Aes aes = Create())
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
        }
    }
}
