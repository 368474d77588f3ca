/*
 * Maps one row of the asm_fileinfo_export_function table, with four columns: its own id,
 * fileinfo_id, function_id and a 64-bit ordinal. Script identifiers are registered in the static
 * constructor and looked up through SqlScripts when RetrieveAll runs. ObjectFactory, BindParams,
 * Marshal and Unmarshal share the column positions 0 to 3. Hash condenses the table into one
 * string through an inline checksum query.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class asm_fileinfo_export_function : Entity<asm_fileinfo_export_function>
    {
        static asm_fileinfo_export_function()
        {
            // RetrieveAll passes RetrieveAllSQL with this namespace to GetSqlScript, so each id
            // here selects a script.
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 2752769;
            RetrieveSQL = 2753025;
            RetrieveAllSQL = 2753281;
            RetrieveByValAndSQL = 2753282;
            RetrieveByValOrSQL = 2753283;
            UpdateSQL = 2753537;
            DeleteSQL = 2753793;
        }

        /// <summary>
        /// Forwards to fileinfo_export_function_id, so setting key_id also runs that property's
        /// SetProp call.
        /// </summary>
        public override int key_id
        {
            get
            {
                return fileinfo_export_function_id;
            }
            set
            {
                fileinfo_export_function_id = value;
            }
        }

        int m_fileinfo_export_function_id;
        [SqlField]
        public int fileinfo_export_function_id
        {
            get
            {
                return m_fileinfo_export_function_id;
            }
            set
            {
                m_fileinfo_export_function_id = value;
                SetProp("fileinfo_export_function_id");
            }
        }

        int m_fileinfo_id;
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
                SetProp("fileinfo_id");
            }
        }

        int m_function_id;
        [SqlField]
        public int function_id
        {
            get
            {
                return m_function_id;
            }
            set
            {
                m_function_id = value;
                SetProp("function_id");
            }
        }

        /// <summary>
        /// This is the only long in the class. BindParams declares it as Int64, and ObjectFactory
        /// unboxes it as long.
        /// </summary>
        long m_ordinal;
        [SqlField]
        public long ordinal
        {
            get
            {
                return m_ordinal;
            }
            set
            {
                m_ordinal = value;
                SetProp("ordinal");
            }
        }


        // default constructor:
        public asm_fileinfo_export_function()
        {
        }

        /// <summary>
        /// Averages the BINARY_CHECKSUM of every row under nolock and returns the result as text.
        /// An empty table makes AVG return NULL, which comes back as DBNull.Value and is returned
        /// as the string "null".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_export_function] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object val = aTran.Cmd.ExecuteScalar();
            if (val == DBNull.Value) { return "null"; }
            return (string)val;
        }

        /// <summary>
        /// Each value is unboxed to its exact type, so a boxed int at index 3 throws
        /// InvalidCastException even though an int would fit in a long. Every field is assigned
        /// through its setter, so SetProp runs four times.
        /// </summary>
        protected static asm_fileinfo_export_function ObjectFactory(object[] aValues)
        {
            return new asm_fileinfo_export_function
                   {

                        fileinfo_export_function_id = (int)aValues[0],
                        fileinfo_id = (int)aValues[1],
                        function_id = (int)aValues[2],
                        ordinal = (long)aValues[3],
                   };
        }
        protected static void BindParams(Transaction aTran)
        {
            // The parameters are declared in column order, and the size 0 is passed for each
            // fixed-width type.
            BindParam(aTran, "@fileinfo_export_function_id", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@fileinfo_id", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@function_id", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@ordinal", System.Data.DbType.Int64, 0);
        }
        protected override void Marshal(Transaction aTran)
        {
            // The positions 0 to 3 must stay aligned with BindParams and with the indexes read in
            // ObjectFactory and Unmarshal.
            base.Marshal(aTran, 0, fileinfo_export_function_id);
            base.Marshal(aTran, 1, fileinfo_id);
            base.Marshal(aTran, 2, function_id);
            base.Marshal(aTran, 3, ordinal);
        }
        protected override void Unmarshal(Transaction aTran)
        {
            // Assigns the fields directly through ref, so no SetProp call is made on this path.
            base.Unmarshal(aTran, ref m_fileinfo_export_function_id, 0);
            base.Unmarshal(aTran, ref m_fileinfo_id, 1);
            base.Unmarshal(aTran, ref m_function_id, 2);
            base.Unmarshal(aTran, ref m_ordinal, 3);
        }

        public static asm_fileinfo_export_function[] RetrieveAll(Transaction aTran)
        {
            // Assigns a new provider command to aTran.Cmd and loads the retrieve-all script text.
            // ExecuteAndConstructArray then runs the command and builds the array.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }


    }
}
