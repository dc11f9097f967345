/*
 * Encrypts and decrypts short ASCII strings with Triple DES, using the key and IV held in the
 * class, and carries the ciphertext as Base64 text. The algorithm's defaults apply, CBC mode with
 * PKCS7 padding, so Decrypt reverses only output made with the same key and IV. WebApiLogic uses
 * Decrypt to recover the web API auth key from configuration. Neither method catches exceptions,
 * so failures reach the caller.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace IntegrationUtil.Logic.Utilities
{
    public class SecureString
    {
        private static readonly string Key = "REPLACE_WITH_KEY";
        private static readonly string Iv = "ECB4EA95C0E246B2";

        /// <summary>
        /// Text is converted with ASCII, so characters outside that set become '?' and do not
        /// survive a round trip. A null input throws on encoding.
        /// </summary>
        public static string Encrypt(string plainText)
        {
            using (var memoryStream = new MemoryStream())
            {
                var tripleDesCryptoServiceProvider = new TripleDESCryptoServiceProvider();
                var key = Encoding.ASCII.GetBytes(Key);
                var iv = Encoding.ASCII.GetBytes(Iv);
                using (var cryptoStream = new CryptoStream(memoryStream, tripleDesCryptoServiceProvider.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                {
                    var toEncrypt = Encoding.ASCII.GetBytes(plainText);
                    cryptoStream.Write(toEncrypt, 0, toEncrypt.Length);
                    // The padded last block is written only by this call, so the Base64 text is
                    // taken from the memory stream after it and not before.
                    cryptoStream.FlushFinalBlock();
                    var encrypted = Convert.ToBase64String(memoryStream.ToArray());
                    cryptoStream.Close();
                    return encrypted;
                }
            }
        }

        public static string Decrypt(string cipherText)
        {
            // Input that is not valid Base64 throws FormatException here, before any stream is
            // opened.
            var encrypted = Convert.FromBase64String(cipherText);
            using (var memoryStream = new MemoryStream(encrypted))
            {
                var key = Encoding.ASCII.GetBytes(Key);
                var iv = Encoding.ASCII.GetBytes(Iv);
                var tripleDesCryptoServiceProvider = new TripleDESCryptoServiceProvider();
                using (var cryptoStream = new CryptoStream(memoryStream, tripleDesCryptoServiceProvider.CreateDecryptor(key, iv), CryptoStreamMode.Read))
                {
                    // Plaintext is never longer than the ciphertext, so a buffer of that size is
                    // enough. Reads go on until the stream ends, as one may return only a part.
                    var decrypted = new byte[encrypted.Length];
                    var count = 0;
                    int read;
                    while ((read = cryptoStream.Read(decrypted, count, decrypted.Length - count)) > 0)
                    {
                        count += read;
                    }
                    var decryptedString = Encoding.ASCII.GetString(decrypted, 0, count);
                    cryptoStream.Close();
                    return decryptedString;
                }
            }
        }
    }
}
