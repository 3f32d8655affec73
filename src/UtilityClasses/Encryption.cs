/*
 * Turns text into AES ciphertext with a fixed key and IV, then into Base64 with URL escaping so it
 * can travel in a query string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace VelbeTo.UtilityClasses
{
    /// <summary>Encrypts the session text that the web site's account pages take as "sid".</summary>
    public class Encryption
    {
        /// <summary>
        /// The key is 32 UTF-8 bytes, so AES-256; the IV below is 16 bytes, the AES block size.
        /// </summary>
        static readonly byte[] Key = Encoding.UTF8.GetBytes("VelbeToSessionKey2019#MyAccount!");
        static readonly byte[] IV = Encoding.UTF8.GetBytes("VelbeToSessionIV");

        public string Encrypt(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.IV = IV;
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                // For example, text shorter than 16 bytes pads to one block, which becomes 24
                // Base64 characters ending in "=="; escaping turns that ending into %3D%3D.
                return Uri.EscapeDataString(Convert.ToBase64String(cipher));
            }
        }
    }
}
