/*
 * Maps one row of the asm_fileinfo_function_condition table: its own id plus three int columns,
 * fileinfo_id, function_id and condition_id. The static constructor registers the script
 * identifiers that RetrieveAll resolves through SqlScripts. The four columns keep the positions 0
 * to 3 in ObjectFactory, BindParams, Marshal and Unmarshal alike. Hash reduces the table to a
 * single string with an inline checksum query.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class asm_fileinfo_function_condition : Entity<asm_fileinfo_function_condition>
    {
        static asm_fileinfo_function_condition()
        {
            // These ids are looked up in SqlScripts under this namespace. RetrieveAll uses
            // RetrieveAllSQL.
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 2818305;
            RetrieveSQL = 2818561;
            RetrieveAllSQL = 2818817;
            RetrieveByValAndSQL = 2818818;
            RetrieveByValOrSQL = 2818819;
            UpdateSQL = 2819073;
            DeleteSQL = 2819329;
        }

        /// <summary>
        /// Forwards to fileinfo_function_condition_id, so the generic key and the column property
        /// cannot diverge.
        /// </summary>
        public override int key_id
        {
            get
            {
                return fileinfo_function_condition_id;
            }
            set
            {
                fileinfo_function_condition_id = value;
            }
        }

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

        int m_condition_id;
        [SqlField]
        public int condition_id
        {
            get
            {
                return m_condition_id;
            }
            set
            {
                m_condition_id = value;
                // Like every setter here, it records the property name with SetProp only after the
                // new value is stored.
                SetProp("condition_id");
            }
        }


        // default constructor:
        public asm_fileinfo_function_condition()
        {
        }

        /// <summary>
        /// Returns the average of the per-row checksums as an NVARCHAR(32) string, reading with
        /// nolock. With no rows, AVG is NULL, so the method returns "null".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_function_condition] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object val = aTran.Cmd.ExecuteScalar();
            if (val == DBNull.Value) { return "null"; }
            return (string)val;
        }

        /// <summary>
        /// All four values must arrive as boxed ints, because any other boxed type or DBNull.Value
        /// makes the unboxing cast throw InvalidCastException. The object initializer calls each
        /// setter in turn.
        /// </summary>
        protected static asm_fileinfo_function_condition ObjectFactory(object[] aValues)
        {
            return new asm_fileinfo_function_condition
                   {

                        fileinfo_function_condition_id = (int)aValues[0],
                        fileinfo_id = (int)aValues[1],
                        function_id = (int)aValues[2],
                        condition_id = (int)aValues[3],
                   };
        }
        protected static void BindParams(Transaction aTran)
        {
            // Every parameter is an Int32 with size 0, declared in the same order as the fields.
            BindParam(aTran, "@fileinfo_function_condition_id", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@fileinfo_id", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@function_id", System.Data.DbType.Int32, 0);
            BindParam(aTran, "@condition_id", System.Data.DbType.Int32, 0);
        }
        protected override void Marshal(Transaction aTran)
        {
            // The positions 0 to 3 are shared with BindParams, ObjectFactory and Unmarshal.
            base.Marshal(aTran, 0, fileinfo_function_condition_id);
            base.Marshal(aTran, 1, fileinfo_id);
            base.Marshal(aTran, 2, function_id);
            base.Marshal(aTran, 3, condition_id);
        }
        protected override void Unmarshal(Transaction aTran)
        {
            // Through ref, this writes the fields without going through the setters, so SetProp is
            // not called.
            base.Unmarshal(aTran, ref m_fileinfo_function_condition_id, 0);
            base.Unmarshal(aTran, ref m_fileinfo_id, 1);
            base.Unmarshal(aTran, ref m_function_id, 2);
            base.Unmarshal(aTran, ref m_condition_id, 3);
        }

        public static asm_fileinfo_function_condition[] RetrieveAll(Transaction aTran)
        {
            // Creates a new provider command, loads the retrieve-all script text by the id from
            // the static constructor, and returns the array that ExecuteAndConstructArray builds.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }


    }
}
