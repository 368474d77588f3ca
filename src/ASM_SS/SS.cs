using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ASM_SS
{
    /// <summary>
    /// Secure storage of the license server: confidential encryption of its data file and of upgrade codes (SE/SD),
    /// keyed hashes of its data (H) and of exported licenses (S), and the hash store of the pre-'imperative.dat' versions.
    /// The key is this installation's own: made at random on first use and kept, protected for this machine, beside the
    /// data file. (BriveTor's own key, with which its portal signs transfer files and upgrade codes, is not in the sources:
    /// those are refused.)
    /// </summary>
    public class SS
    {
        private static byte[] _key;

        private static byte[] Key
        {
            get
            {
                // The lock keeps two threads from each making a key at once; one would overwrite
                // the other's key file, and data already encrypted with the lost key could not be
                // read again.
                lock (typeof(SS))
                {
                    if (_key == null)
                    {
                        string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BriveTor");
                        Directory.CreateDirectory(path);
                        path = Path.Combine(path, "imperative.key");
                        if (File.Exists(path))
                        {
                            // The key file is protected for this machine, so a key file copied
                            // from another machine fails to unprotect here.
                            _key = ProtectedData.Unprotect(File.ReadAllBytes(path), null, DataProtectionScope.LocalMachine);
                        }
                        else
                        {
                            // 32 bytes make AES-256 keys for SE and SD. The same key also keys H
                            // and S, so a new key file changes every hash and makes earlier
                            // ciphertexts unreadable.
                            _key = new byte[32];
                            RandomNumberGenerator.Create().GetBytes(_key);
                            File.WriteAllBytes(path, ProtectedData.Protect(_key, null, DataProtectionScope.LocalMachine));
                        }
                    }
                    return _key;
                }
            }
        }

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
            using (HMACSHA1 hmac = new HMACSHA1(Key))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(text));
            }
        }

        /// <summary>
        /// Keyed hash (signature) of data.
        /// </summary>
        public static byte[] S(byte[] data)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Key))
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
                aes.Key = Key;
                aes.GenerateIV();
                using (MemoryStream m = new MemoryStream())
                {
                    // The IV goes first so that SD can read it back. AES in its default mode pads
                    // to whole 16-byte blocks, so 20 bytes of data give 16 + 32 = 48 bytes.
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
                // AES blocks are 128 bits, so the IV is 16 bytes, the length SE wrote.
                byte[] iv = new byte[aes.BlockSize / 8];
                // Input no longer than the IV cannot hold any encrypted block, so it is refused
                // before decrypting.
                if (data.Length <= iv.Length)
                {
                    throw new CryptographicException("The data is too short to have been encrypted.");
                }
                Array.Copy(data, iv, iv.Length);
                aes.Key = Key;
                aes.IV = iv;
                return aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
            }
        }
    }
}
