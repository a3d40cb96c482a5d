using System;
using System.Security.Cryptography;
using System.Text;

namespace GameSecurity
{
    /// <summary>
    /// Encrypts save data with AES-GCM under the game's key, as base64 of nonce, tag and cipher text.
    /// Text that this cipher did not make fails its tag check, and Decrypt throws.
    /// </summary>
    public static class StringCipher
    {
        const int NONCE = 12;
        const int TAG = 16;
        static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("GameSecurity.StringCipher"));

        public static string Encrypt(string plainText)
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            byte[] data = new byte[NONCE + TAG + plain.Length];
            RandomNumberGenerator.Fill(data.AsSpan(0, NONCE));
            using (AesGcm aes = new AesGcm(key, TAG))
            {
                aes.Encrypt(data.AsSpan(0, NONCE), plain, data.AsSpan(NONCE + TAG), data.AsSpan(NONCE, TAG));
            }
            return Convert.ToBase64String(data);
        }

        public static string Decrypt(string cipherText)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            byte[] plain = new byte[data.Length - NONCE - TAG];
            using (AesGcm aes = new AesGcm(key, TAG))
            {
                aes.Decrypt(data.AsSpan(0, NONCE), data.AsSpan(NONCE + TAG), data.AsSpan(NONCE, TAG), plain);
            }
            return Encoding.UTF8.GetString(plain);
        }
    }
}
