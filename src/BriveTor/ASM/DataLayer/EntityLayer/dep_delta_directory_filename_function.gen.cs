using System;
using System.Data.Common;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Delta Domain Entity Layer
    /// </summary>
    [Serializable]
    public class  dep_delta_directory_filename_function : Entity<dep_delta_directory_filename_function>
    {



        /// <summary>
        /// Links one delta_directory_filename row to one function_id. All three ids start at 0.
        /// </summary>
        private int m_delta_directory_filename_function_id = default(int);
        private int m_delta_directory_filename_id = default(int);
        private int m_function_id = default(int);

        static dep_delta_directory_filename_function()
        {
            // Script ids for this entity under the shared namespace. They are assigned once,
            // before the type is first used.
            dep_delta_directory_filename_function.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            dep_delta_directory_filename_function.CreateSQL = 7078145;
            dep_delta_directory_filename_function.RetrieveSQL = 7078401;
            dep_delta_directory_filename_function.RetrieveAllSQL = 7078657;
            dep_delta_directory_filename_function.RetrieveByValAndSQL = 7078658;
            dep_delta_directory_filename_function.RetrieveByValOrSQL = 7078659;
            dep_delta_directory_filename_function.UpdateSQL = 7078913;
            dep_delta_directory_filename_function.DeleteSQL = 7079169;
        }

        /// <summary>
        /// The generic key maps to delta_directory_filename_function_id through its setter, so
        /// SetProp fires for it as well.
        /// </summary>
        public override int key_id { get { return delta_directory_filename_function_id; } set { delta_directory_filename_function_id = value; } }
        /// <summary>
        /// fd_meta Database column delta_directory_filename_function_id is a delta_directory_filename_function_id key
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int delta_directory_filename_function_id
        {
            get
            {
                return m_delta_directory_filename_function_id;
            }
            set
            {
                m_delta_directory_filename_function_id = value;
                // Reports the change under the property's own name. Unmarshal bypasses this path.
                this.SetProp("delta_directory_filename_function_id");
            }
        }
        /// <summary>
        /// fd_meta Database column delta_directory_filename_id is a delta_directory_filename_id key
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int delta_directory_filename_id
        {
            get
            {
                return m_delta_directory_filename_id;
            }
            set
            {
                m_delta_directory_filename_id = value;
                this.SetProp("delta_directory_filename_id");
            }
        }
        /// <summary>
        /// fd_meta Database column function_id is a function id
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int function_id
        {
            get
            {
                return m_function_id;
            }
            set
            {
                m_function_id = value;
                this.SetProp("function_id");
            }
        }
        /// <summary>
        /// This constructor is called to instantiate an object that represents the dep_delta_directory_filename_function SQL
        /// </summary>
        public dep_delta_directory_filename_function()
        {
        }
        /// <summary>
        /// Hash is a Catchsum of the table.
        /// SQL Server MAY reset this per start. Query should look for possible missing records.
        /// </summary>
        /// <param name="aTran">A Transaction to perform DataLayer activities</param>
        /// <returns>the hash</returns>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
        {
            aTran.CreateCommand();
           // BINARY_CHECKSUM per row, widened to BIGINT, times 65536, then averaged. E.g. rows
           // with checksums 1 and 3 give 65536 and 196608, averaging 131072. It ignores row order,
           // can collide, and sees uncommitted rows through NOLOCK.
           string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[dep_delta_directory_filename_function] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object retHash = aTran.Cmd.ExecuteScalar();
            // AVG yields NULL on an empty table, so the string "null" comes back.
            if (System.DBNull.Value == retHash)
                return "null";
            else
                return (string)retHash;
        }

        /// <summary>
        /// This method is a method used to construct entity objects based on array of values
        /// passed. 
        /// </summary>
        /// <param name="aValues">object array that represents the values of objects to construct</param>
        /// <returns>dep_delta_directory_filename_function object</returns>
        protected static dep_delta_directory_filename_function ObjectFactory(object[] aValues)
        {
// Columns are read by position: 0 own id, 1 delta_directory_filename_id, 2 function_id. Each must
// unbox as int, and a DBNull throws InvalidCastException.
return new dep_delta_directory_filename_function{
delta_directory_filename_function_id = (int)aValues[0]
, delta_directory_filename_id = (int)aValues[1]
, function_id = (int)aValues[2]
};

        }

        protected static void BindParams(Transaction aTran)
        {
            // Parameter names must match the scripts. All three are Int32 with size 0.
            BindParam(aTran, "@delta_directory_filename_function_id", DbType.Int32, (int)0); 
            BindParam(aTran, "@delta_directory_filename_id", DbType.Int32, (int)0); 
            BindParam(aTran, "@function_id", DbType.Int32, (int)0); 
        }

        /// <summary>
        /// Performs data transfer of data object members to a data store through the internal
        /// aTran Transaction object.
        /// </summary>
        /// <param name="aTran">The internal transaction wrapper of a data store connection</param>
        protected override void Marshal(Transaction aTran)
        {
            // Ordinals must match ObjectFactory, BindParams and Unmarshal.
            Marshal(aTran, 0, this.delta_directory_filename_function_id);
            Marshal(aTran, 1, this.delta_directory_filename_id);
            Marshal(aTran, 2, this.function_id);
        }
        /// <summary>
        /// Performs data transfer of data object members from a data store through the internal
        /// aTran Transaction object.
        /// </summary>
        /// <param name="aTran">The internal transaction wrapper connection</param>
        protected override void Unmarshal(Transaction aTran)
        {
            // Reads straight into fields by ref, so loading does not call SetProp.
            Unmarshal(aTran, ref m_delta_directory_filename_function_id, 0);
            Unmarshal(aTran, ref m_delta_directory_filename_id, 1);
            Unmarshal(aTran, ref m_function_id, 2);
        }
        /// <summary>
        /// Retrieves all objects mapping to the defined SQL Query List in the SQLScript.xml
        /// </summary>
        /// <param name="aTran">A Transaction to perform DataLayer activities</param>
        /// <returns>Array of objects containing all entity objects</returns>
        public static dep_delta_directory_filename_function[] RetrieveAll(Transaction aTran)
        {
            // A new command replaces whatever aTran.Cmd held.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(dep_delta_directory_filename_function.Namespace, dep_delta_directory_filename_function.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return dep_delta_directory_filename_function.ExecuteAndConstructArray(aTran);
        }

      }

}
