using System;
using System.Security;

namespace ZenviTec.Helpers
{
    public static class SecureStringExtension
    {
        /// <summary>
        /// Tranforms a string into a secure secret so we dont store access tokens in plaintext in memory
        /// </summary>
        public static SecureString ConvertToSecureString(this string input)
        {
            var secure = new SecureString();
            // Empty input gives an empty SecureString; null input throws.
            if (input.Length > 0)
            {
                foreach (var c in input.ToCharArray()) secure.AppendChar(c);
            }
            return secure;
        }

        /// <summary>
        /// Converts a SecureString back to plain text to Decrypt it
        /// </summary>
        public static string ConvertToString(this SecureString secureString)
        {
            // Starts at zero so the finally block frees nothing if the conversion throws before
            // allocating.
            var valuePtr = IntPtr.Zero;
            try
            {
                valuePtr = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(secureString);
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                // Zeroes the unmanaged copy before freeing it; the returned managed string is
                // still plain text.
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }
    }
}
