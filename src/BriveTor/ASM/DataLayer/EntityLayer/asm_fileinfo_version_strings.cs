/*
 * Maps rows of the asm_fileinfo_version_strings table to objects: a row id, a fileinfo_id and a
 * language_id, then thirteen nullable string columns. The static constructor records the script
 * ids that RetrieveAll looks up through SqlScripts.Singleton under Namespace. ObjectFactory turns
 * one row of values into an object. BindParams declares the command parameters with their string
 * sizes. Marshal and Unmarshal move the fields to and from the Transaction by position. These four
 * share one column order, 0 to 15, and a change to one needs the same change in all of them. Hash
 * returns a checksum-based fingerprint of the whole table as text.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using System;
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    ///	EntityLayer class for <c>asm_fileinfo_version_strings</c>.
    /// </summary>
    [Serializable]
    public class asm_fileinfo_version_strings : Entity<asm_fileinfo_version_strings>
    {
        /// <summary>
        /// Statics of the generic base are held per closed type, so this block sets the script ids
        /// of Entity&lt;asm_fileinfo_version_strings&gt; only. The numbers are opaque keys that
        /// GetSqlScript resolves together with Namespace, and other entity classes keep their own.
        /// </summary>
        static asm_fileinfo_version_strings()
        {
            Entity<asm_fileinfo_version_strings>.Namespace = SqlScripts.BriveTorNamespace;
            Entity<asm_fileinfo_version_strings>.CreateSQL = 3277057;
            Entity<asm_fileinfo_version_strings>.RetrieveSQL = 3277313;
            Entity<asm_fileinfo_version_strings>.RetrieveAllSQL = 3277569;
            Entity<asm_fileinfo_version_strings>.RetrieveByValAndSQL = 3277570;
            Entity<asm_fileinfo_version_strings>.RetrieveByValOrSQL = 3277571;
            Entity<asm_fileinfo_version_strings>.UpdateSQL = 3277825;
            Entity<asm_fileinfo_version_strings>.DeleteSQL = 3278081;
        }

        /// <summary>
        /// Lets the base class read and write the primary key without knowing its column name.
        /// Setting it goes through the fileinfo_version_strings_id property, so the change is
        /// reported through SetProp.
        /// </summary>
        public override int key_id
        {
            get
            {
                return fileinfo_version_strings_id;
            }
            set
            {
                fileinfo_version_strings_id = value;
            }
        }

        #region Parameters

        /// <summary>
        /// The three int fields default to 0 on a new object. The string fields default to null,
        /// which ObjectFactory also uses for a NULL column, so null is the only marker of a missing
        /// value here.
        /// </summary>
        private int m_fileinfo_version_strings_id;
        private int m_fileinfo_id;
        private int m_language_id;
        private string m_comments;
        private string m_company_name;
        private string m_file_description;
        private string m_file_version;
        private string m_internal_name;
        private string m_legal_copyright;
        private string m_legal_trademarks;
        private string m_ole_self_register;
        private string m_original_filename;
        private string m_private_build;
        private string m_product_name;
        private string m_product_version;
        private string m_special_build;

        [SqlField]
        public int fileinfo_version_strings_id
        {
            get
            {
                return m_fileinfo_version_strings_id;
            }
            set
            {
                m_fileinfo_version_strings_id = value;
                // Every setter in this class reports the change by property name, and that string
                // must match the property name exactly. Unmarshal assigns the backing fields
                // through ref and does not reach these setters.
                this.SetProp("fileinfo_version_strings_id");
            }
        }

        [SqlField]
        public int fileinfo_id
        {
            get
            {
                return m_fileinfo_id;
            }
            set
            {
                m_fileinfo_id = value;
                this.SetProp("fileinfo_id");
            }
        }

        [SqlField]
        public int language_id
        {
            get
            {
                return m_language_id;
            }
            set
            {
                m_language_id = value;
                this.SetProp("language_id");
            }
        }

        [SqlField]
        public string comments
        {
            get
            {
                return m_comments;
            }
            set
            {
                m_comments = value;
                this.SetProp("comments");
            }
        }

        [SqlField]
        public string company_name
        {
            get
            {
                return m_company_name;
            }
            set
            {
                m_company_name = value;
                this.SetProp("company_name");
            }
        }

        [SqlField]
        public string file_description
        {
            get
            {
                return m_file_description;
            }
            set
            {
                m_file_description = value;
                this.SetProp("file_description");
            }
        }

        [SqlField]
        public string file_version
        {
            get
            {
                return m_file_version;
            }
            set
            {
                m_file_version = value;
                this.SetProp("file_version");
            }
        }

        [SqlField]
        public string internal_name
        {
            get
            {
                return m_internal_name;
            }
            set
            {
                m_internal_name = value;
                this.SetProp("internal_name");
            }
        }

        [SqlField]
        public string legal_copyright
        {
            get
            {
                return m_legal_copyright;
            }
            set
            {
                m_legal_copyright = value;
                this.SetProp("legal_copyright");
            }
        }

        [SqlField]
        public string legal_trademarks
        {
            get
            {
                return m_legal_trademarks;
            }
            set
            {
                m_legal_trademarks = value;
                this.SetProp("legal_trademarks");
            }
        }

        [SqlField]
        public string ole_self_register
        {
            get
            {
                return m_ole_self_register;
            }
            set
            {
                m_ole_self_register = value;
                this.SetProp("ole_self_register");
            }
        }

        [SqlField]
        public string original_filename
        {
            get
            {
                return m_original_filename;
            }
            set
            {
                m_original_filename = value;
                this.SetProp("original_filename");
            }
        }

        [SqlField]
        public string private_build
        {
            get
            {
                return m_private_build;
            }
            set
            {
                m_private_build = value;
                this.SetProp("private_build");
            }
        }

        [SqlField]
        public string product_name
        {
            get
            {
                return m_product_name;
            }
            set
            {
                m_product_name = value;
                this.SetProp("product_name");
            }
        }

        [SqlField]
        public string product_version
        {
            get
            {
                return m_product_version;
            }
            set
            {
                m_product_version = value;
                this.SetProp("product_version");
            }
        }

        [SqlField]
        public string special_build
        {
            get
            {
                return m_special_build;
            }
            set
            {
                m_special_build = value;
                this.SetProp("special_build");
            }
        }


        #endregion

        /// Compute a hash on the <c>asm_fileinfo_version_strings</c>
        public static string Hash(Transaction aTran)
        {
            // The text query runs on the command created through aTran.CreateCommand, which is
            // separate from the provider-factory command that RetrieveAll builds.
            aTran.CreateCommand();
            // BINARY_CHECKSUM over all columns gives an int per row. Widening it to BIGINT and
            // multiplying by 0x10000 before AVG keeps 16 fractional bits that integer averaging
            // would otherwise drop. For example, checksums 3 and 4 average to 3 unscaled, while
            // 196608 and 262144 average to 229376, which is 3.5 × 65536. The average does not
            // depend on row order. WITH (nolock) reads without shared locks, so uncommitted rows
            // can count.
            string cmdSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_version_strings] WITH (nolock)";

            aTran.Cmd.CommandText = cmdSql;
            aTran.Cmd.CommandType = CommandType.Text;
            Object result = aTran.Cmd.ExecuteScalar();
            // With no rows, AVG is NULL, and ExecuteScalar returns DBNull. The method then returns
            // the four-character text "null". Otherwise the NVARCHAR result arrives as a string
            // and is cast directly.
            if (DBNull.Value == result)
            {
                return "null";
            }
            else
            {
                return (string)result;
            }
        }

        #region Generated Code
        /// <summary>
        /// Values arrive in column order 0 to 15. The three int columns are unboxed without a
        /// DBNull check, so a NULL there throws InvalidCastException. Each string column maps
        /// DBNull to null and is otherwise cast to string. Assigning through the object initializer
        /// runs every setter, so SetProp is called for all sixteen properties of the new object.
        /// </summary>
        protected static asm_fileinfo_version_strings ObjectFactory(object[] aValues)
        {
            return new asm_fileinfo_version_strings
            {
                fileinfo_version_strings_id = (int)aValues[0],
                fileinfo_id = (int)aValues[1],
                language_id = (int)aValues[2],
                comments = (aValues[3] == System.DBNull.Value) ? null : (string)aValues[3],
                company_name = (aValues[4] == System.DBNull.Value) ? null : (string)aValues[4],
                file_description = (aValues[5] == System.DBNull.Value) ? null : (string)aValues[5],
                file_version = (aValues[6] == System.DBNull.Value) ? null : (string)aValues[6],
                internal_name = (aValues[7] == System.DBNull.Value) ? null : (string)aValues[7],
                legal_copyright = (aValues[8] == System.DBNull.Value) ? null : (string)aValues[8],
                legal_trademarks = (aValues[9] == System.DBNull.Value) ? null : (string)aValues[9],
                ole_self_register = (aValues[10] == System.DBNull.Value) ? null : (string)aValues[10],
                original_filename = (aValues[11] == System.DBNull.Value) ? null : (string)aValues[11],
                private_build = (aValues[12] == System.DBNull.Value) ? null : (string)aValues[12],
                product_name = (aValues[13] == System.DBNull.Value) ? null : (string)aValues[13],
                product_version = (aValues[14] == System.DBNull.Value) ? null : (string)aValues[14],
                special_build = (aValues[15] == System.DBNull.Value) ? null : (string)aValues[15],
            };
        }

        /// <summary>
        /// The order of these calls matches the positions in Marshal and Unmarshal. The int
        /// parameters get size 0. Each string parameter gets its own length, from 50 for
        /// private_build up to 1025 for legal_copyright, and these sizes go to BindParam with the
        /// DbType.String type.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            asm_fileinfo_version_strings.BindParam(aTran, "@fileinfo_version_strings_id", System.Data.DbType.Int32, 0);
            asm_fileinfo_version_strings.BindParam(aTran, "@fileinfo_id", System.Data.DbType.Int32, 0);
            asm_fileinfo_version_strings.BindParam(aTran, "@language_id", System.Data.DbType.Int32, 0);
            asm_fileinfo_version_strings.BindParam(aTran, "@comments", System.Data.DbType.String, 1024);
            asm_fileinfo_version_strings.BindParam(aTran, "@company_name", System.Data.DbType.String, 200);
            asm_fileinfo_version_strings.BindParam(aTran, "@file_description", System.Data.DbType.String, 200);
            asm_fileinfo_version_strings.BindParam(aTran, "@file_version", System.Data.DbType.String, 100);
            asm_fileinfo_version_strings.BindParam(aTran, "@internal_name", System.Data.DbType.String, 100);
            asm_fileinfo_version_strings.BindParam(aTran, "@legal_copyright", System.Data.DbType.String, 1025);
            asm_fileinfo_version_strings.BindParam(aTran, "@legal_trademarks", System.Data.DbType.String, 512);
            asm_fileinfo_version_strings.BindParam(aTran, "@ole_self_register", System.Data.DbType.String, 100);
            asm_fileinfo_version_strings.BindParam(aTran, "@original_filename", System.Data.DbType.String, 256);
            asm_fileinfo_version_strings.BindParam(aTran, "@private_build", System.Data.DbType.String, 50);
            asm_fileinfo_version_strings.BindParam(aTran, "@product_name", System.Data.DbType.String, 200);
            asm_fileinfo_version_strings.BindParam(aTran, "@product_version", System.Data.DbType.String, 100);
            asm_fileinfo_version_strings.BindParam(aTran, "@special_build", System.Data.DbType.String, 200);
        }

        /// <summary>
        /// Positions 0 to 15 line up with the BindParams order. A null string property is handed to
        /// the base Marshal as null.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, this.fileinfo_version_strings_id);
            base.Marshal(aTran, 1, this.fileinfo_id);
            base.Marshal(aTran, 2, this.language_id);
            base.Marshal(aTran, 3, this.comments);
            base.Marshal(aTran, 4, this.company_name);
            base.Marshal(aTran, 5, this.file_description);
            base.Marshal(aTran, 6, this.file_version);
            base.Marshal(aTran, 7, this.internal_name);
            base.Marshal(aTran, 8, this.legal_copyright);
            base.Marshal(aTran, 9, this.legal_trademarks);
            base.Marshal(aTran, 10, this.ole_self_register);
            base.Marshal(aTran, 11, this.original_filename);
            base.Marshal(aTran, 12, this.private_build);
            base.Marshal(aTran, 13, this.product_name);
            base.Marshal(aTran, 14, this.product_version);
            base.Marshal(aTran, 15, this.special_build);
        }

        /// <summary>
        /// Reads into the backing fields by ref in positions 0 to 15. This bypasses the setters, so
        /// an object filled this way has no SetProp calls for these values.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref this.m_fileinfo_version_strings_id, 0);
            base.Unmarshal(aTran, ref this.m_fileinfo_id, 1);
            base.Unmarshal(aTran, ref this.m_language_id, 2);
            base.Unmarshal(aTran, ref this.m_comments, 3);
            base.Unmarshal(aTran, ref this.m_company_name, 4);
            base.Unmarshal(aTran, ref this.m_file_description, 5);
            base.Unmarshal(aTran, ref this.m_file_version, 6);
            base.Unmarshal(aTran, ref this.m_internal_name, 7);
            base.Unmarshal(aTran, ref this.m_legal_copyright, 8);
            base.Unmarshal(aTran, ref this.m_legal_trademarks, 9);
            base.Unmarshal(aTran, ref this.m_ole_self_register, 10);
            base.Unmarshal(aTran, ref this.m_original_filename, 11);
            base.Unmarshal(aTran, ref this.m_private_build, 12);
            base.Unmarshal(aTran, ref this.m_product_name, 13);
            base.Unmarshal(aTran, ref this.m_product_version, 14);
            base.Unmarshal(aTran, ref this.m_special_build, 15);
        }

        /// Retrieve a set of all objects from database
        public static asm_fileinfo_version_strings[] RetrieveAll(Transaction aTran)
        {
            // Each call replaces aTran.Cmd with a new command from the provider factory. Its text
            // is the script found under RetrieveAllSQL, and ExecuteAndConstructArray runs it and
            // returns the resulting objects as an array.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(
                        asm_fileinfo_version_strings.Namespace, asm_fileinfo_version_strings.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return asm_fileinfo_version_strings.ExecuteAndConstructArray(aTran);
        }
        #endregion
    } // end of asm_fileinfo_version_strings
}
