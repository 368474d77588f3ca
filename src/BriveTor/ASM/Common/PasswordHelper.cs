using System;
using System.Security.Cryptography;
using System.Text;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// What the client sends in place of a password: the server keeps (and compares) only the hash of what it
    /// is sent at login and when a user is saved, so the same password must always give the same text.
    /// </summary>
    public static class PasswordHelper
    {
        /// <summary>
        /// The text sent for a password the user typed
        /// </summary>
        public static string Encrypt(string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // The UTF-16 bytes are hashed and Base64 encoded, always 44 characters; changing
                // the encoding changes every stored hash.
                return Convert.ToBase64String(sha.ComputeHash(Encoding.Unicode.GetBytes(password)));
            }
        }

        /// <summary>
        /// The text sent for a user who logs in with their Windows account (domain\name)
        /// </summary>
        public static string EncryptIntegrated(string loginName)
        {
            return Encrypt("integrated:" + loginName.ToUpperInvariant());
        }
    }
}
