using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ASM_SS
{
    /// <summary>
    /// Secure storage of the license server: confidential encryption of its data file and of upgrade codes (SE/SD),
    /// keyed hashes of its data (H) and of exported licenses (S), and the hash store of the pre-'imperative.dat' versions.
    /// </summary>
    public class SS
    {
        // the license servers' shared secret: exported licenses and upgrade codes must be readable by every license server.
        private static readonly byte[] _secret = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("BriveTor.ASM.Licensing.Server.SS"));

        private int _slot;

        public SS(int slot)
        {
            _slot = slot;
        }

        /// <summary>
        /// Reads the data hash stored in this slot by an earlier license server. Later versions keep it in the '.adn' file,
        /// so nothing is stored here by this version.
        /// </summary>
        public byte[] Read()
        {
            return new byte[0];
        }

        /// <summary>
        /// Keyed hash of a text (20 bytes).
        /// </summary>
        public static byte[] H(string text)
        {
            using (HMACSHA1 hmac = new HMACSHA1(_secret))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(text));
            }
        }

        /// <summary>
        /// Keyed hash (signature) of data.
        /// </summary>
        public static byte[] S(byte[] data)
        {
            using (HMACSHA256 hmac = new HMACSHA256(_secret))
            {
                return hmac.ComputeHash(data);
            }
        }

        /// <summary>
        /// Encrypts data: a random IV, then the AES encrypted data.
        /// </summary>
        public static byte[] SE(byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = _secret;
                aes.GenerateIV();
                using (MemoryStream m = new MemoryStream())
                {
                    m.Write(aes.IV, 0, aes.IV.Length);
                    byte[] encrypted = aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
                    m.Write(encrypted, 0, encrypted.Length);
                    return m.ToArray();
                }
            }
        }

        /// <summary>
        /// Decrypts data encrypted by SE.
        /// </summary>
        public static byte[] SD(byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                if (data.Length <= iv.Length)
                {
                    throw new CryptographicException("The data is too short to have been encrypted.");
                }
                Array.Copy(data, iv, iv.Length);
                aes.Key = _secret;
                aes.IV = iv;
                return aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
            }
        }
    }
}
