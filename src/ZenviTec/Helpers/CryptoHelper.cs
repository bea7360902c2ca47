/*
 * Encrypts and decrypts strings with AES under a fixed key and exchanges the ciphertext as Base64
 * text. Both methods use a fixed IV unless they are given a non-empty phrase, whose UTF-8 bytes
 * become the IV instead. GeneratePhrase builds such a phrase from two GUID strings, and the same
 * phrase must be passed to decrypt whatever was encrypted with it.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;

namespace ZenviTec.Helpers
{
    public static class CryptoHelper
    {
        /// <summary>
        /// This app encrypts tokens to store them and decrypts them only when needed
        /// </summary>
        static byte[] key = Encoding.UTF8.GetBytes("YOUR-AES-KEY-16B");
        static byte[] iv = Encoding.UTF8.GetBytes("YOUR-AES-IV--16B");

        /// <summary>
        /// Need custom encrypt funciton because initialization vector parameter is auto generated in AesManaged.Key property, but as requirement, it must be designed with 16 bytes
        /// </summary>
        public static string EncryptToBase64(string content, string phrase = null)
        {
            byte[] ivNew = iv;
            // AES needs a 16-byte IV, so a phrase whose UTF-8 form has any other length makes the
            // IV assignment throw.
            if (!string.IsNullOrEmpty(phrase))
                ivNew = Encoding.UTF8.GetBytes(phrase);

            string strResult = null;
            using (AesManaged aesManaged = new AesManaged())
            {
                aesManaged.Key = key;
                aesManaged.IV = ivNew;
                ICryptoTransform cryptoTransform = aesManaged.CreateEncryptor(aesManaged.Key, aesManaged.IV);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(content);
                        }
                        // The StreamWriter's using block must close before ToArray. Disposing it
                        // flushes and closes the CryptoStream, which writes the final padded
                        // block. For empty content that padding block alone gives 16 bytes, or 24
                        // Base64 characters.
                        byte[] encryptedBytes = memoryStream.ToArray();
                        strResult = Convert.ToBase64String(encryptedBytes, 0, encryptedBytes.Length);
                    }
                }
            }
            return strResult;
        }

        /// <summary>
        /// Decrypt a base64 string via AES
        /// </summary>
        public static string DecryptFromBase64(string encrypted, string phrase = null)
        {
            byte[] ivNew = iv;
            if (!string.IsNullOrEmpty(phrase))
                ivNew = Encoding.UTF8.GetBytes(phrase);

            string strResult = null;

            //convert string to bytes
            var bytes = Convert.FromBase64String(encrypted);
            using (AesManaged aesManaged = new AesManaged())
            {
                aesManaged.Key = key;
                aesManaged.IV = ivNew;
                ICryptoTransform cryptoTransform = aesManaged.CreateDecryptor(aesManaged.Key, aesManaged.IV);

                // FromBase64String above throws FormatException on malformed text. A wrong key or
                // corrupted ciphertext normally surfaces while reading, as a
                // CryptographicException from the padding check.
                using (MemoryStream memoryStream = new MemoryStream(bytes))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read))
                    {
                        using (StreamReader streamReader = new StreamReader(cryptoStream))
                        {
                            strResult = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            return strResult;
        }

        /// <summary>
        /// Build a phrase to use when encrypting/decrypting tokens.
        /// </summary>
        public static string GeneratePhrase(string seedGuid, string userGuid)
        {
            // Takes the first eight characters of each argument, so "1a2b3c4d-…" and "5e6f7a8b-…"
            // give "1a2b3c4d5e6f7a8b". That is 16 ASCII characters and thus a 16-byte IV. If
            // either string is shorter than eight characters, Substring throws
            // ArgumentOutOfRangeException.
            return seedGuid.Substring(0, 8) + userGuid.Substring(0, 8);
        }
    }
}
