/*
 * Maps rows of the asm_fileinfo_import_function table, each carrying a fileinfo_id, a function_id,
 * an ordinal and a filename, to objects and back. The static constructor registers the script ids
 * for this entity. BindParams, Marshal, Unmarshal and ObjectFactory all address the columns by the
 * same positions 0 to 4. RetrieveAll loads every row, and Hash fingerprints the table's contents.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using System;
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Instances can be copied by .NET serialization; the row data is held in the m_ fields and
    /// exposed through SqlField properties.
    /// </summary>
    [Serializable]
    public class asm_fileinfo_import_function : Entity<asm_fileinfo_import_function>
    {
        private int m_fileinfo_import_function_id;

        private int m_fileinfo_id;

        private int m_function_id;

        /// <summary>
        /// A 64-bit value, bound as DbType.Int64 and unboxed as long in ObjectFactory.
        /// </summary>
        private long m_ordinal;

        /// <summary>
        /// Bound with a size of 256 in BindParams.
        /// </summary>
        private string m_filename;

        /// <summary>
        /// These statics belong to the closed type Entity&lt;asm_fileinfo_import_function&gt; only.
        /// RetrieveAll combines Namespace with RetrieveAllSQL to fetch its script text.
        /// </summary>
        static asm_fileinfo_import_function()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 3014913;
            RetrieveSQL = 3015169;
            RetrieveAllSQL = 3015425;
            RetrieveByValAndSQL = 3015426;
            RetrieveByValOrSQL = 3015427;
            UpdateSQL = 3015681;
            DeleteSQL = 3015937;
        }

        /// <summary>
        /// Routes the base class's generic key to fileinfo_import_function_id, so writes also run
        /// that property's SetProp call.
        /// </summary>
        public override int key_id
        {
            get
            {
                return this.fileinfo_import_function_id;
            }
            set
            {
                this.fileinfo_import_function_id = value;
            }
        }

        [SqlField]
        public int fileinfo_import_function_id
        {
            get
            {
                return this.m_fileinfo_import_function_id;
            }
            set
            {
                this.m_fileinfo_import_function_id = value;
                // Every setter here follows the same order: store the field, then record the
                // property name with SetProp.
                this.SetProp("fileinfo_import_function_id");
            }
        }

        [SqlField]
        public int fileinfo_id
        {
            get
            {
                return this.m_fileinfo_id;
            }
            set
            {
                this.m_fileinfo_id = value;
                this.SetProp("fileinfo_id");
            }
        }

        [SqlField]
        public int function_id
        {
            get
            {
                return this.m_function_id;
            }
            set
            {
                this.m_function_id = value;
                this.SetProp("function_id");
            }
        }

        [SqlField]
        public long ordinal
        {
            get
            {
                return this.m_ordinal;
            }
            set
            {
                this.m_ordinal = value;
                this.SetProp("ordinal");
            }
        }

        [SqlField]
        public string filename
        {
            get
            {
                return this.m_filename;
            }
            set
            {
                this.m_filename = value;
                this.SetProp("filename");
            }
        }

        public asm_fileinfo_import_function()
        {
        }

        /// <summary>
        /// Each row's BINARY_CHECKSUM is scaled by 0x10000 before averaging, so the integer AVG
        /// keeps extra precision. For example, checksums -4, 0 and 10 become -262144, 0 and 655360,
        /// which sum to 393216 and average to "131072".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // NOLOCK skips shared locks, so rows written by uncommitted transactions can affect
            // the result.
            string commandText = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_import_function] WITH (nolock)";
            aTran.Cmd.CommandText = commandText;
            aTran.Cmd.CommandType = CommandType.Text;
            object aScalar = aTran.Cmd.ExecuteScalar();
            // An empty table makes AVG return NULL; the method then returns the text "null" rather
            // than casting DBNull.
            if (DBNull.Value == aScalar)
            {
                return "null";
            }
            string result = (string)aScalar;
            return result;
        }

        /// <summary>
        /// Builds an entity from an object array in column order 0 to 4, unboxing each slot with a
        /// direct cast and no DBNull check. Slot 3 must therefore be a boxed long and slot 4 a
        /// string. The setters run SetProp for every field.
        /// </summary>
        protected static asm_fileinfo_import_function ObjectFactory(object[] aValues)
        {
            asm_fileinfo_import_function result = new asm_fileinfo_import_function
            {
                fileinfo_import_function_id = (int)aValues[0],
                fileinfo_id = (int)aValues[1],
                function_id = (int)aValues[2],
                ordinal = (long)aValues[3],
                filename = (string)aValues[4]
            };
            return result;
        }

        /// <summary>
        /// Declares the five parameters; the numeric ones get size 0 and filename is capped at 256.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@fileinfo_import_function_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@fileinfo_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@function_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@ordinal", DbType.Int64, 0);
            EntityBase.BindParam(aTran, "@filename", DbType.String, 256);
        }

        /// <summary>
        /// The position passed with each value matches the order of declaration in BindParams.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, this.fileinfo_import_function_id);
            base.Marshal(aTran, 1, this.fileinfo_id);
            base.Marshal(aTran, 2, this.function_id);
            base.Marshal(aTran, 3, this.ordinal);
            base.Marshal(aTran, 4, this.filename);
        }

        /// <summary>
        /// Writes straight into the backing fields through out arguments, bypassing the setters and
        /// their SetProp calls.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, out this.m_fileinfo_import_function_id, 0);
            base.Unmarshal(aTran, out this.m_fileinfo_id, 1);
            base.Unmarshal(aTran, out this.m_function_id, 2);
            base.Unmarshal(aTran, out this.m_ordinal, 3);
            base.Unmarshal(aTran, out this.m_filename, 4);
        }

        /// <summary>
        /// Creates a fresh command from the provider factory, loads the RetrieveAll script for this
        /// entity, and hands execution and array construction to the base class.
        /// </summary>
        public static asm_fileinfo_import_function[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<asm_fileinfo_import_function>.Namespace, Entity<asm_fileinfo_import_function>.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return Entity<asm_fileinfo_import_function>.ExecuteAndConstructArray(aTran);
        }
    }
}
