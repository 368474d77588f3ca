/*
 * Maps rows of the asm_fileinfo_version_numbers table to objects: a row id, the fileinfo_id the
 * row belongs to, and six nullable numeric columns. The static constructor stores the script ids
 * that RetrieveAll looks up through SqlScripts.Singleton under Namespace. ObjectFactory builds an
 * object from one row's values. BindParams declares the command parameters, and Marshal and
 * Unmarshal pass the fields to and from the Transaction by position. All four use one column
 * order, 0 to 7, and it must stay the same in each of them. Hash returns a checksum-based
 * fingerprint of the whole table as text.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using System;
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    ///	EntityLayer class for <c>asm_fileinfo_version_numbers</c>.
    /// </summary>
    [Serializable]
    public class asm_fileinfo_version_numbers : Entity<asm_fileinfo_version_numbers>
    {
        /// <summary>
        /// Static fields of a generic base are separate for each closed type, so these assignments
        /// give Entity&lt;asm_fileinfo_version_numbers&gt; its own script ids without touching
        /// other entities. The numbers are opaque keys that GetSqlScript resolves together with
        /// Namespace.
        /// </summary>
        static asm_fileinfo_version_numbers()
        {
            Entity<asm_fileinfo_version_numbers>.Namespace = SqlScripts.BriveTorNamespace;
            Entity<asm_fileinfo_version_numbers>.CreateSQL = 3211521;
            Entity<asm_fileinfo_version_numbers>.RetrieveSQL = 3211777;
            Entity<asm_fileinfo_version_numbers>.RetrieveAllSQL = 3212033;
            Entity<asm_fileinfo_version_numbers>.RetrieveByValAndSQL = 3212034;
            Entity<asm_fileinfo_version_numbers>.RetrieveByValOrSQL = 3212035;
            Entity<asm_fileinfo_version_numbers>.UpdateSQL = 3212289;
            Entity<asm_fileinfo_version_numbers>.DeleteSQL = 3212545;
        }

        /// <summary>
        /// The base class reaches the primary key through key_id. Its setter goes through the
        /// fileinfo_version_numbers_id property, so SetProp runs as it does for a direct
        /// assignment.
        /// </summary>
        public override int key_id
        {
            get
            {
                return fileinfo_version_numbers_id;
            }
            set
            {
                fileinfo_version_numbers_id = value;
            }
        }

        #region Parameters

        private int m_fileinfo_version_numbers_id;
        private int m_fileinfo_id;
        /// <summary>
        /// A null in any of these nullable fields stands for a NULL column: ObjectFactory turns
        /// DBNull into null, and the getters hand the null back unchanged.
        /// </summary>
        private Int64? m_product_version = null;
        private Int64? m_file_version = null;
        private Int32? m_file_os = null;
        private Int32? m_file_type = null;
        private Int32? m_file_subtype = null;
        private Int64? m_file_date = null;

        [SqlField]
        public int fileinfo_version_numbers_id
        {
            get
            {
                return m_fileinfo_version_numbers_id;
            }
            set
            {
                m_fileinfo_version_numbers_id = value;
                // Each setter reports the change to the base class by name, and the string must
                // match the property name exactly. Unmarshal writes the backing fields directly
                // and so skips this call.
                this.SetProp("fileinfo_version_numbers_id");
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
        public Int64? product_version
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
        public Int64? file_version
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
        public Int32? file_os
        {
            get
            {
                return m_file_os;
            }
            set
            {
                m_file_os = value;
                this.SetProp("file_os");
            }
        }

        [SqlField]
        public Int32? file_type
        {
            get
            {
                return m_file_type;
            }
            set
            {
                m_file_type = value;
                this.SetProp("file_type");
            }
        }

        [SqlField]
        public Int32? file_subtype
        {
            get
            {
                return m_file_subtype;
            }
            set
            {
                m_file_subtype = value;
                this.SetProp("file_subtype");
            }
        }

        [SqlField]
        public Int64? file_date
        {
            get
            {
                return m_file_date;
            }
            set
            {
                m_file_date = value;
                this.SetProp("file_date");
            }
        }


        #endregion

        /// Compute a hash on the <c>asm_fileinfo_version_numbers</c>
        public static string Hash(Transaction aTran)
        {
            // The query is plain text and goes through aTran.CreateCommand and aTran.Cmd, unlike
            // RetrieveAll, which builds its command from the provider factory and a script id.
            aTran.CreateCommand();
            // Each row's BINARY_CHECKSUM is an int. It is widened to BIGINT and scaled by 0x10000
            // before AVG, so the integer average keeps 16 bits of its fraction. For checksums 1
            // and 2, the unscaled average truncates to 1, but the scaled values 65536 and 131072
            // average to 98304, which is 1.5 × 65536. Because the result is an average, row order
            // does not change it. NOLOCK lets the read see uncommitted rows.
            string cmdSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_version_numbers] WITH (nolock)";

            aTran.Cmd.CommandText = cmdSql;
            aTran.Cmd.CommandType = CommandType.Text;
            Object result = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which arrives here as DBNull and is returned as
            // the text "null", not as a null reference.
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
        /// aValues holds one row in column order 0 to 7. The id columns are unboxed directly, so a
        /// DBNull there throws InvalidCastException. The nullable columns map DBNull to null, and
        /// unboxing to Int64? or Int32? needs the boxed value to be exactly long or int. Every
        /// assignment runs its property setter, so the new object has SetProp called for all eight
        /// fields.
        /// </summary>
        protected static asm_fileinfo_version_numbers ObjectFactory(object[] aValues)
        {
            return new asm_fileinfo_version_numbers
            {
                fileinfo_version_numbers_id = (int)aValues[0],
                fileinfo_id = (int)aValues[1],
                product_version = (aValues[2] == (object)System.DBNull.Value) ? (Int64?)null : (Int64?)aValues[2],
                file_version = (aValues[3] == (object)System.DBNull.Value) ? (Int64?)null : (Int64?)aValues[3],
                file_os = (aValues[4] == (object)System.DBNull.Value) ? (Int32?)null : (Int32?)aValues[4],
                file_type = (aValues[5] == (object)System.DBNull.Value) ? (Int32?)null : (Int32?)aValues[5],
                file_subtype = (aValues[6] == (object)System.DBNull.Value) ? (Int32?)null : (Int32?)aValues[6],
                file_date = (aValues[7] == (object)System.DBNull.Value) ? (Int64?)null : (Int64?)aValues[7],
            };
        }

        /// <summary>
        /// Parameters are declared in the same order as the positions used by Marshal and
        /// Unmarshal. A size of 0 is passed for these fixed-width integer types.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            asm_fileinfo_version_numbers.BindParam(aTran, "@fileinfo_version_numbers_id", System.Data.DbType.Int32, 0);
            asm_fileinfo_version_numbers.BindParam(aTran, "@fileinfo_id", System.Data.DbType.Int32, 0);
            asm_fileinfo_version_numbers.BindParam(aTran, "@product_version", System.Data.DbType.Int64, 0);
            asm_fileinfo_version_numbers.BindParam(aTran, "@file_version", System.Data.DbType.Int64, 0);
            asm_fileinfo_version_numbers.BindParam(aTran, "@file_os", System.Data.DbType.Int32, 0);
            asm_fileinfo_version_numbers.BindParam(aTran, "@file_type", System.Data.DbType.Int32, 0);
            asm_fileinfo_version_numbers.BindParam(aTran, "@file_subtype", System.Data.DbType.Int32, 0);
            asm_fileinfo_version_numbers.BindParam(aTran, "@file_date", System.Data.DbType.Int64, 0);
        }

        /// <summary>
        /// Positions 0 to 7 follow the BindParams order. Nullable values are passed as they are, so
        /// a null property reaches the base Marshal as null.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, this.fileinfo_version_numbers_id);
            base.Marshal(aTran, 1, this.fileinfo_id);
            base.Marshal(aTran, 2, this.product_version);
            base.Marshal(aTran, 3, this.file_version);
            base.Marshal(aTran, 4, this.file_os);
            base.Marshal(aTran, 5, this.file_type);
            base.Marshal(aTran, 6, this.file_subtype);
            base.Marshal(aTran, 7, this.file_date);
        }

        /// <summary>
        /// The refs point at backing fields, not properties, so values read back from the
        /// Transaction bypass the setters and their SetProp calls.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref this.m_fileinfo_version_numbers_id, 0);
            base.Unmarshal(aTran, ref this.m_fileinfo_id, 1);
            base.Unmarshal(aTran, ref this.m_product_version, 2);
            base.Unmarshal(aTran, ref this.m_file_version, 3);
            base.Unmarshal(aTran, ref this.m_file_os, 4);
            base.Unmarshal(aTran, ref this.m_file_type, 5);
            base.Unmarshal(aTran, ref this.m_file_subtype, 6);
            base.Unmarshal(aTran, ref this.m_file_date, 7);
        }

        /// Retrieve a set of all objects from database
        public static asm_fileinfo_version_numbers[] RetrieveAll(Transaction aTran)
        {
            // The command is rebuilt on every call, and its text comes from the RetrieveAllSQL id
            // set in the static constructor. ExecuteAndConstructArray then runs it and returns the
            // array of constructed objects.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(
                        asm_fileinfo_version_numbers.Namespace, asm_fileinfo_version_numbers.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return asm_fileinfo_version_numbers.ExecuteAndConstructArray(aTran);
        }
        #endregion
    } // end of asm_fileinfo_version_numbers
}
