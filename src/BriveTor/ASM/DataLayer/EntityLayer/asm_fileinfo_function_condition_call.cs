/*
 * Maps one row of the asm_fileinfo_function_condition_call table, which has only two int columns:
 * its own id and a fileinfo_function_condition_id. The static constructor registers the script ids
 * that RetrieveAll resolves through SqlScripts. ObjectFactory, BindParams, Marshal and Unmarshal
 * address the two columns by the positions 0 and 1. Hash condenses the table into one string with
 * a checksum query.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class asm_fileinfo_function_condition_call : Entity<asm_fileinfo_function_condition_call>
    {
        static asm_fileinfo_function_condition_call()
        {
            // RetrieveAll sends RetrieveAllSQL with this namespace to GetSqlScript to get its
            // script text.
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 2883841;
            RetrieveSQL = 2884097;
            RetrieveAllSQL = 2884353;
            RetrieveByValAndSQL = 2884354;
            RetrieveByValOrSQL = 2884355;
            UpdateSQL = 2884609;
            DeleteSQL = 2884865;
        }

        /// <summary>
        /// Forwards to fileinfo_function_condition_call_id, so a write to key_id goes through that
        /// setter and its SetProp call.
        /// </summary>
        public override int key_id
        {
            get
            {
                return fileinfo_function_condition_call_id;
            }
            set
            {
                fileinfo_function_condition_call_id = value;
            }
        }

        int m_fileinfo_function_condition_call_id;
        [SqlField]
        public int fileinfo_function_condition_call_id
        {
            get
            {
                return m_fileinfo_function_condition_call_id;
            }
            set
            {
                m_fileinfo_function_condition_call_id = value;
                SetProp("fileinfo_function_condition_call_id");
            }
        }

        /// <summary>
        /// Holds the same id value that the class in the file before uses as its own key.
        /// </summary>
        int m_fileinfo_function_condition_id;
        [SqlField]
        public int fileinfo_function_condition_id
        {
            get
            {
                return m_fileinfo_function_condition_id;
            }
            set
            {
                m_fileinfo_function_condition_id = value;
                SetProp("fileinfo_function_condition_id");
            }
        }


        // default constructor:
        public asm_fileinfo_function_condition_call()
        {
        }

        /// <summary>
        /// Averages each row's BINARY_CHECKSUM under nolock and returns the result as text. An
        /// empty table gives AVG NULL, so the method returns the string "null".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_function_condition_call] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object val = aTran.Cmd.ExecuteScalar();
            if (val == DBNull.Value) { return "null"; }
            return (string)val;
        }

        /// <summary>
        /// Both values are unboxed as int, so DBNull.Value or any other boxed type throws
        /// InvalidCastException. Both setters run, so SetProp is called twice.
        /// </summary>
        protected static asm_fileinfo_function_condition_call ObjectFactory(object[] aValues)
        {
            return new asm_fileinfo_function_condition_call
                   {

                        fileinfo_function_condition_call_id = (int)aValues[0],
                        fileinfo_function_condition_id = (int)aValues[1],
                   };
        }
        protected static void BindParams(Transaction aTran)
        {
            // Both parameters are Int32 with size 0, declared in field order.
            BindParam(aTran, "@fileinfo_function_condition_call_id", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@fileinfo_function_condition_id", System.Data.DbType.Int32, 0);
        }
        protected override void Marshal(Transaction aTran)
        {
            // The positions 0 and 1 must match BindParams and the indexes used in ObjectFactory
            // and Unmarshal.
            base.Marshal(aTran, 0, fileinfo_function_condition_call_id);
            base.Marshal(aTran, 1, fileinfo_function_condition_id);
        }
        protected override void Unmarshal(Transaction aTran)
        {
            // Fills the fields through ref, which skips the setters and their SetProp calls.
            base.Unmarshal(aTran, ref m_fileinfo_function_condition_call_id, 0);
            base.Unmarshal(aTran, ref m_fileinfo_function_condition_id, 1);
        }

        public static asm_fileinfo_function_condition_call[] RetrieveAll(Transaction aTran)
        {
            // Assigns a new provider command, loads the retrieve-all script, and lets
            // ExecuteAndConstructArray run it and build the array.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }


    }
}
