/*
 * Maps rows of the asm_function table, an id and a nullable name, to objects. The static
 * constructor stores this type's script ids, which RetrieveAll resolves through
 * SqlScripts.Singleton. ObjectFactory, BindParams, Marshal and Unmarshal share the column order
 * function_id at 0 and name at 1. Hash returns a checksum-average fingerprint of the table as
 * text, or "null" when the table is empty.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using System;
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    ///	EntityLayer class for <c>asm_function</c>.
    /// </summary>
    [Serializable]
    public class asm_function : Entity<asm_function>
    {
        /// <summary>
        /// Statics of the generic base exist once per closed type, so these ids belong to
        /// Entity&lt;asm_function&gt; alone. The values are opaque keys for GetSqlScript.
        /// </summary>
        static asm_function()
        {
            Entity<asm_function>.Namespace = SqlScripts.BriveTorNamespace;
            Entity<asm_function>.CreateSQL = 3342593;
            Entity<asm_function>.RetrieveSQL = 3342849;
            Entity<asm_function>.RetrieveAllSQL = 3343105;
            Entity<asm_function>.RetrieveByValAndSQL = 3343106;
            Entity<asm_function>.RetrieveByValOrSQL = 3343107;
            Entity<asm_function>.UpdateSQL = 3343361;
            Entity<asm_function>.DeleteSQL = 3343617;
        }

        /// <summary>
        /// Exposes function_id to the base class as the primary key. Its setter goes through the
        /// property, so SetProp still runs.
        /// </summary>
        public override int key_id
        {
            get
            {
                return function_id;
            }
            set
            {
                function_id = value;
            }
        }

        #region Parameters

        private int m_function_id;
        private string m_name;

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
                // The name passed to SetProp must match the property name exactly.
                this.SetProp("function_id");
            }
        }

        [SqlField]
        public string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                this.SetProp("name");
            }
        }


        #endregion

        /// Compute a hash on the <c>asm_function</c>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Scaling each BIGINT checksum by 0x10000 before the integer AVG keeps 16 fractional
            // bits. For checksums 5 and 6, the result is 360448, which is 5.5 × 65536, instead of
            // a truncated 5.
            string cmdSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_function] WITH (nolock)";

            aTran.Cmd.CommandText = cmdSql;
            aTran.Cmd.CommandType = CommandType.Text;
            Object result = aTran.Cmd.ExecuteScalar();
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
        protected static asm_function ObjectFactory(object[] aValues)
        {
            // function_id is unboxed without a DBNull check, so a NULL there throws
            // InvalidCastException, while name maps DBNull to null. Both assignments run their
            // setters and so call SetProp.
            return new asm_function
            {
                function_id = (int)aValues[0],
                name = (aValues[1] == System.DBNull.Value) ? null : (string)aValues[1],
            };
        }

        protected static void BindParams(Transaction aTran)
        {
            asm_function.BindParam(aTran, "@function_id", System.Data.DbType.Int32, 0);
            // name is bound as a string of size 200. Positions here match Marshal and Unmarshal:
            // function_id at 0, name at 1.
            asm_function.BindParam(aTran, "@name", System.Data.DbType.String, 200);
        }

        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, this.function_id);
            base.Marshal(aTran, 1, this.name);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            // Unmarshal writes the fields by ref and so skips the setters and SetProp.
            base.Unmarshal(aTran, ref this.m_function_id, 0);
            base.Unmarshal(aTran, ref this.m_name, 1);
        }

        /// Retrieve a set of all objects from database
        public static asm_function[] RetrieveAll(Transaction aTran)
        {
            // The command is built fresh from the provider factory on each call, using the script
            // registered under RetrieveAllSQL.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(
                        asm_function.Namespace, asm_function.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return asm_function.ExecuteAndConstructArray(aTran);
        }
        #endregion
    } // end of asm_function
}
