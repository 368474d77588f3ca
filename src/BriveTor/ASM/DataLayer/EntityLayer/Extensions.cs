/*
 * Extends moe_user with reporting queries and with methods that fill a moe_user from property
 * dictionaries. Each query loads an embedded SQL script by resource name and runs it on a command
 * from transaction.CreateCommand, which a using block disposes. Optional inputs are sent as DBNull
 * when null, and for strings also when empty, so what a missing filter means is left to the
 * script. The app counts are read either into typed rows (GetAppRags) or into a DataTable
 * (GetAppRagsTable). Those two methods share one script and an identical parameter setup, so an
 * edit to one usually needs the same edit in the other. CheckModuleName guards the one value that
 * is pasted into the SQL text instead of being sent as a parameter.
 */
#region Using Directives
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Data.SqlClient;
using System.Text;
using System.IO;


using BriveTor.ASM.Common;
#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    

    public partial class moe_user
    {
        #region UserInfo
        /// <summary>
        /// Row shape returned by GetUsers. The four text properties are null when their column is
        /// NULL; Packages and Applications always hold integers.
        /// </summary>
        public class UserInfo
        {
            public string UniqueName { get; set; }
            public string Name { get; set; }
            public string Domain { get; set; }
            public string Ou { get; set; }
            public int Packages { get; set; }
            public int Applications { get; set; }
        }
        #endregion

        /// <summary>
        /// Runs the get_users script filtered by group and maps each row to a UserInfo. Both
        /// group_name and group_type are sent as DBNull when null or empty, so "" and null give the
        /// same result.
        /// </summary>
        public static List<UserInfo> GetUsers(Transaction transaction, string group_name, string group_type)
        {
            List<UserInfo> user_list = new List<UserInfo>();
            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_user.get_users.sql");

                //Create command object
                DbParameter param;

                param = cmd.CreateParameter();
                param.ParameterName = "@group_name";
                param.DbType = DbType.String;
                if (!string.IsNullOrEmpty(group_name))
                    param.Value = group_name;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@group_type";
                param.DbType = DbType.String;
                if (!string.IsNullOrEmpty(group_type))
                    param.Value = group_type;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                // Ordinals are looked up once, by name, before the loop. The script may order its
                // columns freely but must return all six names, or GetOrdinal throws before any
                // row is read.
                using (DbDataReader r = cmd.ExecuteReader())
                {
                    int iname = r.GetOrdinal("unique_name");
                    int iname2 = r.GetOrdinal("name");
                    int idomain = r.GetOrdinal("domain");
                    
                    int iou = r.GetOrdinal("ou");

                    int ipackages = r.GetOrdinal("packages");
                    int iapplications = r.GetOrdinal("applications");

                    while (r.Read())
                    {
                        // Packages and Applications are read with GetInt32 and no IsDBNull check,
                        // so the script must return non-null integers in those columns.
                        UserInfo userInfo = new UserInfo
                        {
                            UniqueName = (r.IsDBNull(iname) ? null : r.GetString(iname)),
                            Name = (r.IsDBNull(iname2) ? null : r.GetString(iname2)),
                            Domain = (r.IsDBNull(idomain) ? null : r.GetString(idomain)),

                            Ou = (r.IsDBNull(iou) ? null : r.GetString(iou)),

                            Packages = r.GetInt32(ipackages),
                            Applications = r.GetInt32(iapplications),

                        };
                        
                        user_list.Add(userInfo);
                    }
                }
            }            
            
            // A query that returns no rows yields an empty list, never null.
            return user_list;
        }



        #region AppRagInfo
        /// <summary>
        /// Row shape returned by GetAppRags. TotalApps is computed, not stored: 3 green, 1 amber, 0
        /// red, 2 locked and 0 unknown give a total of 6.
        /// </summary>
        public class AppRagInfo
        {
            public string UniqueName { get; set; }
            public string Name { get; set; }
            public string Domain { get; set; }
            public string Ou { get; set; }

            public int GreenApps { get; set; }
            public int AmberApps { get; set; }
            public int RedApps { get; set; }
            public int LockedApps { get; set; }
            public int UnknownApps { get; set; }
            public int TotalApps { get { return GreenApps + AmberApps + RedApps + LockedApps + UnknownApps; } }

        }
        #endregion

        /// <summary>
        /// Permits only characters that pass char.IsLetterOrDigit, which includes non-ASCII
        /// letters, plus the underscore. "App_2" passes; "a.b" or "x;y" throws ArgumentException
        /// before any command runs. A null or empty name is returned unchanged, and String.Replace
        /// with null or "" as the new value simply deletes the {MODULE_NAME} placeholder.
        /// </summary>
        private static string CheckModuleName(string module_name)
        {
            if (!string.IsNullOrEmpty(module_name))
            {
                foreach (char c in module_name)
                {
                    if (!char.IsLetterOrDigit(c) && c != '_')
                        throw new ArgumentException("Invalid module name.", "module_name");
                }
            }
            return module_name;
        }

        #region Get App Rags

        /// <summary>
        /// Loads get_app_rags, pastes the checked module name into its text, binds seven parameters
        /// and maps each row to an AppRagInfo holding per-user red, amber, green, locked and
        /// unknown counts.
        /// </summary>
        public static List<AppRagInfo> GetAppRags(Transaction transaction, int? user_id, IEnumerable<String> unique_names
            , string group_unique_name, string group_type
            , string module_name, int? pre_image_id, int? image_id, int report_id)
        {
            List<AppRagInfo> user_list = new List<AppRagInfo>();
            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_user.get_app_rags.sql");
                // The module name becomes part of the SQL text itself, which is why it is checked
                // first; all other inputs below travel as parameters.
                cmd.CommandText = cmd.CommandText.Replace("{MODULE_NAME}", CheckModuleName(module_name));

                //Create command object
                DbParameter param;

                param = cmd.CreateParameter(); 
                param.ParameterName = "@user_id";
                param.DbType = DbType.Int32;
                // HasValue alone decides this; a null user_id is sent as DBNull.
                if (user_id != null && user_id.HasValue)
                    param.Value = user_id.Value;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter(); 
                param.ParameterName = "@users";
                param.DbType = DbType.Xml;
                // The names become one XML string. For example, "D\a" and "D\b" give a root
                // element holding <n>D\a</n><n>D\b</n> after a standalone declaration, and an
                // empty sequence gives an empty root. A null sequence is sent as DBNull instead.
                if (unique_names != null)
                {
                    UnicodeEncoding uniEncoding = new UnicodeEncoding();
                    using (MemoryStream memstm = new MemoryStream())
                    using (XmlTextWriter xtw = new XmlTextWriter(memstm, uniEncoding))
                    {
                        xtw.WriteStartDocument(true); 
                        xtw.WriteStartElement("root");
                        foreach (string user in unique_names)
                        {
                            xtw.WriteElementString("n", user);                            
                        }
                        xtw.WriteEndElement(); 
                        xtw.WriteEndDocument();
                        xtw.Flush();                        
                        // The writer produced UTF-16 bytes, and they are decoded with the same
                        // encoding so that the parameter holds a string rather than a byte array.
                        param.Value = uniEncoding.GetString(memstm.ToArray());
                    }
                }
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter(); 
                param.ParameterName = "@group_unique_name";
                param.DbType = DbType.String;
                if (!string.IsNullOrEmpty(group_unique_name))
                    param.Value = group_unique_name;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter(); 
                param.ParameterName = "@group_type";
                param.DbType = DbType.String;
                if (!string.IsNullOrEmpty(group_type))
                    param.Value = group_type;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter(); 
                param.ParameterName = "@report_id";
                param.DbType = DbType.Int32;
                // report_id is not nullable, so it is always sent as a value.
                param.Value = report_id; 
                cmd.Parameters.Add(param);
                
                param = cmd.CreateParameter(); 
                param.ParameterName = "@pre_image_id";
                param.DbType = DbType.Int32;
                // Each image id is sent as DBNull when it has no value.
                if (pre_image_id != null && pre_image_id.HasValue)
                    param.Value = pre_image_id;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);
                
                param = cmd.CreateParameter(); 
                param.ParameterName = "@image_id";
                param.DbType = DbType.Int32;
                if (image_id != null && image_id.HasValue)
                    param.Value = image_id;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                using (DbDataReader r = cmd.ExecuteReader())
                {
                

                    // As in GetUsers, all nine columns must exist, and the five count columns are
                    // read as non-null Int32.
                    int iname = r.GetOrdinal("unique_name");
                    int iname2 = r.GetOrdinal("name");
                    int idomain = r.GetOrdinal("domain");
                    int iou = r.GetOrdinal("ou");

                    int ired = r.GetOrdinal("red_apps");
                    int iamber = r.GetOrdinal("amber_apps");
                    int igreen = r.GetOrdinal("green_apps");
                    int ilocked = r.GetOrdinal("locked_apps");
                    int iunknown = r.GetOrdinal("unknown_apps");

                    while (r.Read())
                    {
                        AppRagInfo appRagInfo = new AppRagInfo
                        {
                            UniqueName = (r.IsDBNull(iname) ? null : r.GetString(iname)),
                            Name = (r.IsDBNull(iname2) ? null : r.GetString(iname2)),
                            Domain = (r.IsDBNull(idomain) ? null : r.GetString(idomain)),
                            Ou = (r.IsDBNull(iou) ? null : r.GetString(iou)),

                            RedApps = r.GetInt32(ired),
                            AmberApps = r.GetInt32(iamber),
                            GreenApps = r.GetInt32(igreen),
                            LockedApps = r.GetInt32(ilocked),
                            UnknownApps = r.GetInt32(iunknown)
                        };

                        user_list.Add(appRagInfo);
                    }
                }
            }

            return user_list;
        }

        /// <summary>
        /// Uses the same script and parameters as GetAppRags, but fills a DataTable through the
        /// provider's DbDataAdapter. The result keeps whatever columns and types the script
        /// returns, instead of being limited to the AppRagInfo properties.
        /// </summary>
        public static DataTable GetAppRagsTable(Transaction transaction, int? user_id, IEnumerable<String> unique_names
            , string group_unique_name, string group_type
            , string module_name, int? pre_image_id, int? image_id, int report_id)
        {
            DataTable dtRes = new DataTable();

            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_user.get_app_rags.sql");
                cmd.CommandText = cmd.CommandText.Replace("{MODULE_NAME}", CheckModuleName(module_name));

                //Create command object
                DbParameter param;

                param = cmd.CreateParameter();
                param.ParameterName = "@user_id";
                param.DbType = DbType.Int32;
                if (user_id != null && user_id.HasValue)
                    param.Value = user_id.Value;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@users";
                param.DbType = DbType.Xml;
                if (unique_names != null)
                {
                    UnicodeEncoding uniEncoding = new UnicodeEncoding();
                    using (MemoryStream memstm = new MemoryStream())
                    using (XmlTextWriter xtw = new XmlTextWriter(memstm, uniEncoding))
                    {
                        xtw.WriteStartDocument(true);
                        xtw.WriteStartElement("root");
                        foreach (string user in unique_names)
                        {
                            xtw.WriteElementString("n", user);
                        }
                        xtw.WriteEndElement();
                        xtw.WriteEndDocument();
                        xtw.Flush();
                        param.Value = uniEncoding.GetString(memstm.ToArray());
                    }
                }
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@group_unique_name";
                param.DbType = DbType.String;
                if (!string.IsNullOrEmpty(group_unique_name))
                    param.Value = group_unique_name;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@group_type";
                param.DbType = DbType.String;
                if (!string.IsNullOrEmpty(group_type))
                    param.Value = group_type;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@report_id";
                param.DbType = DbType.Int32;
                param.Value = report_id;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@pre_image_id";
                param.DbType = DbType.Int32;
                if (pre_image_id != null && pre_image_id.HasValue)
                    param.Value = pre_image_id;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@image_id";
                param.DbType = DbType.Int32;
                if (image_id != null && image_id.HasValue)
                    param.Value = image_id;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                // The adapter is given cmd as its SelectCommand, and Fill runs inside the using
                // block, before cmd is disposed.
                DbDataAdapter param_da = transaction.ProviderFactory.CreateDataAdapter();

                param_da.SelectCommand = cmd;

                param_da.Fill(dtRes);
                
            }

            return dtRes;
        }
        #endregion

        #region Get Apps By RAG

        /// <summary>
        /// Returns the sticky_application_id values that get_apps_by_rag yields for one user,
        /// identified by unique name, with the same module-name substitution as GetAppRags.
        /// </summary>
        public static List<int> GetAppsByRag(Transaction transaction, string unique_name, string module_name, int? pre_image_id, int? image_id, int report_id, int? chart_rag)
        {
            List<int> res = new List<int>();
            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_user.get_apps_by_rag.sql");
                cmd.CommandText = cmd.CommandText.Replace("{MODULE_NAME}", CheckModuleName(module_name));

                //Create command object
                DbParameter param;

                
                param = cmd.CreateParameter();                
                param = cmd.CreateParameter(); 
                param.ParameterName = "@user_unique_name";
                param.DbType = DbType.String;
                // unique_name is assigned as given, with no conversion to DBNull, unlike the
                // optional inputs that follow.
                param.Value = unique_name; 
                cmd.Parameters.Add(param);
                
                param = cmd.CreateParameter(); 
                param.ParameterName = "@pre_image_id";
                param.DbType = DbType.Int32;
                if (pre_image_id != null && pre_image_id.HasValue)
                    param.Value = pre_image_id;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter(); 
                param.ParameterName = "@image_id";
                param.DbType = DbType.Int32;
                if (image_id != null && image_id.HasValue)
                    param.Value = image_id;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter(); 
                param.ParameterName = "@report_id";
                param.DbType = DbType.Int32;
                param.Value = report_id; 
                cmd.Parameters.Add(param);
                                
                param = cmd.CreateParameter(); 
                param.ParameterName = "@chart_rag";
                param.DbType = DbType.Int32;
                // A null chart_rag is sent as DBNull; a value is sent as its int.
                if (chart_rag != null && chart_rag.HasValue)
                    param.Value = chart_rag.Value;
                else
                    param.Value = System.DBNull.Value;
                cmd.Parameters.Add(param);

                using (DbDataReader r = cmd.ExecuteReader())
                {
                    // Only sticky_application_id is read, as a non-null Int32, and the values are
                    // kept in the order returned, duplicates included.
                    int isticky_application_id = r.GetOrdinal("sticky_application_id");
                    while (r.Read())
                    {
                        res.Add(r.GetInt32(isticky_application_id));
                    }
                }
            }

            return res;
        }
        #endregion

        /// <summary>
        /// Assigns through the properties, so SetProp is called for both entity_id and
        /// source_identifier.
        /// </summary>
        public void SetIdentifier(long entityId, string sourceIdentifier)
        {
            this.entity_id = entityId;
            this.source_identifier = sourceIdentifier;
        }

        /// <summary>
        /// Each dictionary entry maps a property name to a list of values, and only the first
        /// element is used. FullUserName and UniqueUserName must be present or the indexer throws
        /// KeyNotFoundException; "as string" leaves the field null when that value is not a string.
        /// </summary>
        public void SetSccmProperties(Dictionary<string, List<object>> values)
        {
            this.name = values["FullUserName"][0] as string;
            this.unique_name = values["UniqueUserName"][0] as string;

            // WindowsNTDomain and CreationDate are optional. When a key is missing the current
            // value stays, so creation_date keeps its construction-time default.
            if (values.ContainsKey("WindowsNTDomain"))
            {
                this.domain = values["WindowsNTDomain"][0] as string; //NT domain               
            }

            if (values.ContainsKey("CreationDate"))
            {
                // The first CreationDate value must unbox as a DateTime, or the cast throws.
                this.creation_date = (DateTime)values["CreationDate"][0];
            }
        }

        /// <summary>
        /// Sets domain to adDomain and fills the name fields from directory attributes, using the
        /// first value of each list.
        /// </summary>
        public void SetAdProperties(Dictionary<string, List<object>> values, string adDomain, string adNetbiosDomain)
        {
            this.domain = adDomain;            
            

            //Make sure the created date is populated if there is a created on date
            if (values.ContainsKey("CreateTimeStamp")) 
            { 
                // The first CreateTimeStamp value must be a boxed DateTime; when the key is absent
                // the construction-time default stays.
                this.creation_date = (DateTime)values["CreateTimeStamp"][0]; 
            }

            // DisplayName is preferred. Without it CommonName must be present, and whichever is
            // used must have a non-null first value for ToString.
            if (values.ContainsKey("DisplayName"))
            {
                this.name = values["DisplayName"][0].ToString(); ;
            }
            else
            {
                this.name = values["CommonName"][0].ToString();
            }

            this.unique_name = adNetbiosDomain + "\\" + values["SamAccountName"][0].ToString();
            

        }
    }
}
