using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZenviTec.PInvokeRestAPI.Helpers
{
    public static class Encrypt
    {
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

                byte[] key = System.Text.Encoding.UTF8.GetBytes(sEncryptionKey);

                var provider = new DESCryptoServiceProvider();

                var inputInBytes = Convert.FromBase64String(stringToDecrypt);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, provider.CreateDecryptor(key, IV), System.Security.Cryptography.CryptoStreamMode.Write);
                cs.Write(inputInBytes, 0, inputInBytes.Length);
                cs.FlushFinalBlock();

                return System.Text.Encoding.UTF8.GetString(ms.ToArray());

            }
            catch (System.Exception)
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

                byte[] key = System.Text.Encoding.UTF8.GetBytes(SEncryptionKey);

                var provider = new DESCryptoServiceProvider();

                var inputInBytes = System.Text.Encoding.UTF8.GetBytes(stringToEncrypt);
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, provider.CreateEncryptor(key, IV), System.Security.Cryptography.CryptoStreamMode.Write);
                cs.Write(inputInBytes, 0, inputInBytes.Length);
                cs.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());

            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
