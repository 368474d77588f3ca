/*
 * Loads the configured sites from an XML data file in the user's roaming application-data folder
 * and turns each row into a SingleSite holding connection, login and web-server settings.
 * LoadAllSites maps columns to properties in one pass and picks IIS or the LanroNia web server
 * from the IsAWS flag. Stored SQL passwords pass through Decrypt, which hands off to TokenStore.
 * TokenStore recognises protected strings by a trailing suffix and sends them either to the
 * current scheme, built on ASM_SS.SS, or to a legacy DES scheme. Text without a suffix passes
 * through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebServerType = BriveTor.ASM.Common.WebsiteConfig.WebServerType;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Security;

namespace BriveTor.ASM.Common
{
    public class SiteSwitcher
    {
        /// <summary>
        /// Public and not readonly, so it can be reassigned; LoadAllSites reads it afresh on every
        /// call.
        /// </summary>
        public static string _siteswitcherdbxml = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\AppDNA\LanroNia\DB.xml";

        /// <summary>
        /// Returns one SingleSite per row in file order, or an empty list when the file is absent.
        /// A row without any of the ServerInstance, ASMDatabase, Name, Description, Website, IsAWS,
        /// IsSQLLogin or AWSPath columns makes the indexer throw, as does a boolean cell the
        /// parsers reject.
        /// </summary>
        public static List<SingleSite> LoadAllSites()
        {
            string DBXMLPath = _siteswitcherdbxml;
            DataTable SitesTable = new DataTable();
            List<SingleSite> all_sites = new List<SingleSite>();
            // Copied into SingleSite.Index, so indexes run 0, 1, 2, … and match positions in the
            // returned list.
            int _site_index = 0;
            if (File.Exists(DBXMLPath))
            {
                //read data from XML file
                SitesTable.ReadXml(DBXMLPath);
                foreach (DataRow row in SitesTable.Rows)
                {
                    SingleSite s = new SingleSite();
                    s.Index = _site_index;
                    _site_index++;

                    // Optional column: an empty cell counts as false, and text other than true or
                    // false makes bool.Parse throw.
                    if (SitesTable.Columns.IndexOf("id") != -1)
                    {
                        if (row["id"] != DBNull.Value)
                        {
                            if (row["id"].ToString() != "")
                                s.ID = bool.Parse(row["id"].ToString());
                            else
                                s.ID = false;

                            s.DefaultIsIdCol = true;
                            s.DefaultIsSelectedCol = false;
                        }
                    }

                    // Checked after "id", so when both columns hold values the flags end as
                    // DefaultIsIdCol false and DefaultIsSelectedCol true.
                    if (SitesTable.Columns.IndexOf("Default") != -1)
                    {
                        if (row["Default"] != DBNull.Value)
                        {
                            if (row["Default"].ToString() != "")
                                s.Default = bool.Parse(row["Default"].ToString());
                            else
                                s.Default = false;

                            s.DefaultIsIdCol = false;
                            s.DefaultIsSelectedCol = true;
                        }
                    }

                    // A null cell becomes an empty string here, because DBNull.ToString returns
                    // "".
                    s.ServerInstance = row["ServerInstance"].ToString();
                    s.DatabaseName = row["ASMDatabase"].ToString();
                    s.Name = row["Name"].ToString();
                    s.Description = row["Description"].ToString();
                    s.Website = row["Website"].ToString();

                    if (row["IsAWS"] != DBNull.Value)
                    {
                        // Amounts to testing whether the cell converts to true; true selects the
                        // LanroNia web server, while false or null selects IIS.
                        if (Convert.ToBoolean(row["IsAWS"]).ToString().ToUpper() == "TRUE")
                        {
                            s.WebServerType = WebServerType.LanroNiaWebServer;
                        }
                        else
                        {
                            s.WebServerType = WebServerType.IIS;
                        }
                    }
                    else
                    {
                        s.WebServerType = WebServerType.IIS;
                    }

                    // SQLUser and SQLPassword are read only when SQL login is on, and otherwise
                    // stay null. A plain, unsigned password also works, because Decrypt returns
                    // such text as it is.
                    if (row["IsSQLLogin"] != DBNull.Value)
                    {
                        s.UseSQLLogin = Convert.ToBoolean(row["IsSQLLogin"]);
                        if (s.UseSQLLogin)
                        {
                            s.SQLUser = Convert.ToString(row["SQLUser"]);
                            s.SQLPassword = Decrypt(Convert.ToString(row["SQLPassword"]));
                        }
                    }
                    else
                    {
                        s.UseSQLLogin = false;
                    }

                    // A null cell leaves LanroNiaWebSitePath null rather than empty.
                    if (row["AWSPath"] != DBNull.Value)
                        s.LanroNiaWebSitePath = row["AWSPath"].ToString();
                    all_sites.Add(s);
                }
            }
            return all_sites;
        }
        protected static string Encrypt(String pstrText)
        {
            return TokenStore.Encrypt(pstrText);
        }
        protected static string Decrypt(String pstrText)
        {
            return TokenStore.Decrypt(pstrText);
        }
        /// <summary>
        /// Plain settings holder; the server-type, timeout, identifier and license fields are not
        /// filled by LoadAllSites and keep 0 or null unless a caller sets them.
        /// </summary>
        public class SingleSite
        {
            /// <summary>
            /// Stays -1 until LoadAllSites assigns the row position.
            /// </summary>
            int _index = -1;
            public int Index { get { return _index; } set { _index = value; } }


            bool _id;
            public bool ID
            {
                get
                {
                    return _id;
                }
                set
                {
                    _id = value;
                }
            }

            bool _default;
            public bool Default
            {
                get
                {
                    return _default;
                }
                set
                {
                    _default = value;
                }
            }

            /// <summary>
            /// True when the default flag came from the "id" column, as LoadAllSites sets it.
            /// </summary>
            bool _defaultisidcol;
            public bool DefaultIsIdCol
            {
                get
                {
                    return _defaultisidcol;
                }
                set
                {
                    _defaultisidcol = value;
                }
            }

            bool _defaultisselectedcol;
            public bool DefaultIsSelectedCol
            {
                get
                {
                    return _defaultisselectedcol;
                }
                set
                {
                    _defaultisselectedcol = value;
                }
            }

            string _Name;
            public string Name
            {
                get { return _Name; }
                set { _Name = value; }
            }
            string _Description;
            public string Description
            {
                get { return _Description; }
                set { _Description = value; }
            }
            string _ServerInstance;
            public string ServerInstance
            {
                get { return _ServerInstance; }
                set { _ServerInstance = value; }
            }
            string _ASMDatabase;
            public string DatabaseName
            {
                get { return _ASMDatabase; }
                set { _ASMDatabase = value; }
            }
            bool _IsSQLLogin;
            public bool UseSQLLogin
            {
                get { return _IsSQLLogin; }
                set { _IsSQLLogin = value; }
            }
            string _SQLUser;
            public string SQLUser
            {
                get { return _SQLUser; }
                set { _SQLUser = value; }
            }
            string _SQLPassword;
            public string SQLPassword
            {
                get { return _SQLPassword; }
                set { _SQLPassword = value; }
            }
            WebServerType _IsAWS;
            public WebServerType WebServerType
            {
                get { return _IsAWS; }
                set { _IsAWS = value; }
            }
            string _Website;
            public string Website
            {
                get { return _Website; }
                set { _Website = value; }
            }

            string _AWSPath;
            public string LanroNiaWebSitePath
            {
                get { return _AWSPath; }
                set { _AWSPath = value; }
            }

            int _servertype;
            public int ServerType
            {
                get { return _servertype; }
                set { _servertype = value; }
            }

            int _sqltimeout;
            public int SQLTimeOut
            {
                get { return _sqltimeout; }
                set { _sqltimeout = value; }
            }

            int _sqlquerytimeout;
            public int SQLQueryTimeout
            {
                get { return _sqlquerytimeout; }
                set { _sqlquerytimeout = value; }
            }

            int _sqllongrunningtimeout;
            public int SQLLongRunningTimeout
            {
                get { return _sqllongrunningtimeout; }
                set { _sqllongrunningtimeout = value; }
            }

            string _instanceidentifier;
            public string InstanceIdentifier
            {
                get { return _instanceidentifier; }
                set { _instanceidentifier = value; }
            }

            string _bulkcopytimeout;
            public string BulkcopyTimeout
            {
                get { return _bulkcopytimeout; }
                set { _bulkcopytimeout = value; }
            }

            string _licenseserver;
            public string LicenseServer
            {
                get { return _licenseserver; }
                set { _licenseserver = value; }
            }
        }
    }
    /// <summary>
    /// Protects short strings and marks each protected one with a fixed suffix after its Base64
    /// text.
    /// </summary>
    public static class TokenStore
    {
        /// <summary>
        /// Suffix of legacy DES values; Decrypt routes text ending with it to DecryptDeprecated.
        /// </summary>
        private static string _old_encryption_signature = "07f22dff-b733-4d3f-aeae-9ae85deb35b7";
        private static string _encryption_signature = "CCBA1FE1-856E-456F-AA93-48870F6F855E";

        /// <summary>
        /// Null and already-signed text come back unchanged, so a value is never wrapped twice.
        /// Otherwise four bytes from a random int are appended to the UTF-8 bytes, the buffer goes
        /// through ASM_SS.SS.SE, and the result is Base64 plus the current suffix; "abc" gives 3 +
        /// 4 = 7 bytes before SE.
        /// </summary>
        public static string Encrypt(string pstrText)
        {
            if (pstrText == null || TokenStore.IsEncrypted(pstrText))
            {
                return pstrText;
            }
            byte[] array = System.Text.Encoding.UTF8.GetBytes(pstrText);
            // Lets the same text produce different output when the seeds differ.
            int value = new Random((int)DateTime.Now.Ticks).Next();
            byte[] array2 = BitConverter.GetBytes(value);
            array = array.Concat(array2).ToArray<byte>();
            array = ASM_SS.SS.SE(array);

            return Convert.ToBase64String(array) + _encryption_signature;
        }

        public static bool IsEncrypted(string text)
        {
            if (text == null)
            {
                return false;
            }
            // Only the suffix is checked; the rest of the text is not validated here.
            return text.EndsWith(_old_encryption_signature) || text.EndsWith(_encryption_signature);
        }

        /// <summary>
        /// Unsigned text, including null, is returned as given. Legacy values are routed away
        /// before the current suffix is cut, since their body is DES output. After Base64 decoding
        /// and SD, the last four bytes are dropped, which removes the random int that Encrypt
        /// appended, and the remainder is read as UTF-8.
        /// </summary>
        public static string Decrypt(String pstrText)
        {
            if (!TokenStore.IsEncrypted(pstrText))
            {
                return pstrText;
            }
            if (TokenStore.IsEncryptedDeprecated(pstrText))
            {
                return TokenStore.DecryptDeprecated(pstrText);
            }
            pstrText = pstrText.Remove(pstrText.Length - _encryption_signature.Length);

            byte[] array2 = System.Convert.FromBase64String(pstrText);

            array2 = ASM_SS.SS.SD(array2);
            // Used only for its size: an int gives 4 bytes, so Take keeps all but the last four.
            int value = 0;
            array2 = (from b in array2
                      select b).Take(array2.Length - BitConverter.GetBytes(value).Length).ToArray<byte>();
            return System.Text.Encoding.UTF8.GetString(array2);
        }

        private static Boolean IsEncryptedDeprecated(String text)
        {
            if (text == null)
            {
                return (false);
            }
            return (text.EndsWith(_old_encryption_signature));
        }

        // Initialization vector for the legacy DES decryption
        static byte[] iv = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };

        private static String DecryptDeprecated(String pstrText)
        {
            String sInput = pstrText;

            if (TokenStore.IsEncryptedDeprecated(pstrText))
            {
                // Replace removes every occurrence of the suffix, not only the trailing one.
                pstrText = pstrText.Replace(_old_encryption_signature, "");
                // Space is not in the Base64 alphabet but '+' is, so spaces are turned back into
                // '+' before decoding.
                pstrText = pstrText.Replace(" ", "+");
                string _key = "LEGACY_ENCRYPTION_KEY_PLACEHOLDER";
                byte[] key = { };
                byte[] inputByteArray = new byte[pstrText.Length];
                // DES takes an 8-byte key, so only the first eight characters are used.
                key = System.Text.Encoding.UTF8.GetBytes(_key.Substring(0, 8));
                // Default CBC mode and PKCS7 padding apply, with the static iv.
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                inputByteArray = Convert.FromBase64String(pstrText);

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(key, iv), CryptoStreamMode.Write);

                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // Completes the last block and strips the padding; without it the tail of the text
                // would be missing from ms.
                cs.FlushFinalBlock();
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                sInput = encoding.GetString(ms.ToArray());
            }

            // Return
            return (sInput);
        }
    }
}
