/*
 * Converts strings to and from DES ciphertext. A UTF-8 key and one fixed IV are used in both
 * directions, so Decrypt reverses EncryptQueryString only when given the same key. Ciphertext
 * travels as Base64. Both methods return null for null or empty input, and also when any step
 * throws.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZenviTec.PInvokeRestAPI.Helpers
{
    public static class Encrypt
    {
        /// <summary>
        /// Eight bytes, matching the DES block size. Both methods share this IV, which is what lets
        /// a round trip succeed.
        /// </summary>
        private static readonly byte[] IV =
            { 0x12, 0x34, 0x56, 0x78, 0x90, 0xab, 0xcd, 0xef };

        public static string Decrypt(string stringToDecrypt, string sEncryptionKey)
        {
            try
            {
                if (string.IsNullOrEmpty(stringToDecrypt))
                {
                    return null;
                }

                // DES needs an 8-byte key. A key whose UTF-8 form has another length makes the
                // cryptor creation throw, which ends in the catch and returns null.
                byte[] key = Encoding.UTF8.GetBytes(sEncryptionKey);

                var provider = new DESCryptoServiceProvider();

                // Input that is not valid Base64 throws here and is reported as null.
                var inputInBytes = Convert.FromBase64String(stringToDecrypt);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, provider.CreateDecryptor(key, IV), CryptoStreamMode.Write);
                cs.Write(inputInBytes, 0, inputInBytes.Length);
                // This writes the last padded block into ms. Without it, ms.ToArray would miss the
                // final block.
                cs.FlushFinalBlock();

                return Encoding.UTF8.GetString(ms.ToArray());

            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string EncryptQueryString(string stringToEncrypt, string SEncryptionKey)
        {
            try
            {
                if (string.IsNullOrEmpty(stringToEncrypt))
                {
                    return null;
                }

                byte[] key = Encoding.UTF8.GetBytes(SEncryptionKey);

                var provider = new DESCryptoServiceProvider();

                var inputInBytes = Encoding.UTF8.GetBytes(stringToEncrypt);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, provider.CreateEncryptor(key, IV), CryptoStreamMode.Write);
                cs.Write(inputInBytes, 0, inputInBytes.Length);
                // Flushing pads the plaintext to a whole block, so the output length is always a
                // multiple of 8 bytes before Base64 encoding.
                cs.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());

            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
