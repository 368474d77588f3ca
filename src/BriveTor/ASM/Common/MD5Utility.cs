using System;
using System.Security.Cryptography;
using System.Text;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// MD5 hashes as hexadecimal strings (names of cached files, keys of used licence files).
    /// </summary>
    public static class MD5Utility
    {
        public static string GetHashString(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder hash = new StringBuilder();
                foreach (byte b in md5.ComputeHash(data))
                {
                    // Two lowercase hex digits per byte, so the result always has 32 characters.
                    hash.Append(b.ToString("x2"));
                }
                return hash.ToString();
            }
        }

        public static string GetHashString(string text)
        {
            // The text is hashed as UTF-8; hashing it in another encoding gives a different
            // string.
            return GetHashString(Encoding.UTF8.GetBytes(text));
        }
    }
}
