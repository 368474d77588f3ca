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
    public class  dep_directory : Entity<dep_directory>
    {



        private int m_directory_id = default(int);
        /// <summary>
        /// directory is null until set or loaded.
        /// </summary>
        private string m_directory = default(string);

        static dep_directory()
        {
            // Script ids for this entity under the shared namespace. RetrieveAll resolves its
            // query through RetrieveAllSQL.
            dep_directory.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            dep_directory.CreateSQL = 7209217;
            dep_directory.RetrieveSQL = 7209473;
            dep_directory.RetrieveAllSQL = 7209729;
            dep_directory.RetrieveByValAndSQL = 7209730;
            dep_directory.RetrieveByValOrSQL = 7209731;
            dep_directory.UpdateSQL = 7209985;
            dep_directory.DeleteSQL = 7210241;
        }

        /// <summary>
        /// key_id maps to directory_id through its setter, so setting the key triggers SetProp.
        /// </summary>
        public override int key_id { get { return directory_id; } set { directory_id = value; } }
        /// <summary>
        /// fd_meta Database column directory_id is a directory_id key
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int directory_id
        {
            get
            {
                return m_directory_id;
            }
            set
            {
                m_directory_id = value;
                this.SetProp("directory_id");
            }
        }
        /// <summary>
        /// fd_meta Database column directory is a directory
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string directory
        {
            get
            {
                return m_directory;
            }
            set
            {
                m_directory = value;
                // Reports the write under the property name. Unmarshal bypasses it.
                this.SetProp("directory");
            }
        }
        /// <summary>
        /// This constructor is called to instantiate an object that represents the dep_directory SQL
        /// </summary>
        public dep_directory()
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
           // BINARY_CHECKSUM per row, cast to BIGINT and scaled by 65536 before AVG so nothing
           // overflows int. E.g. checksums 2 and 4 average to 196608. It ignores row order, can
           // collide, and reads uncommitted rows via NOLOCK.
           string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[dep_directory] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object retHash = aTran.Cmd.ExecuteScalar();
            // NULL from AVG means an empty table, returned as "null".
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
        /// <returns>dep_directory object</returns>
        protected static dep_directory ObjectFactory(object[] aValues)
        {
// Slot 0 must unbox as int and slot 1 as string. A DBNull in either throws InvalidCastException.
return new dep_directory{
directory_id = (int)aValues[0]
, directory = (string)aValues[1]
};

        }

        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@directory_id", DbType.Int32, (int)0); 
            // 512 is the declared length of the directory parameter. The name must match the
            // scripts.
            BindParam(aTran, "@directory", DbType.String, (int)512); 
        }

        /// <summary>
        /// Performs data transfer of data object members to a data store through the internal
        /// aTran Transaction object.
        /// </summary>
        /// <param name="aTran">The internal transaction wrapper of a data store connection</param>
        protected override void Marshal(Transaction aTran)
        {
            // Ordinals 0 and 1 must line up with ObjectFactory and Unmarshal.
            Marshal(aTran, 0, this.directory_id);
            Marshal(aTran, 1, this.directory);
        }
        /// <summary>
        /// Performs data transfer of data object members from a data store through the internal
        /// aTran Transaction object.
        /// </summary>
        /// <param name="aTran">The internal transaction wrapper connection</param>
        protected override void Unmarshal(Transaction aTran)
        {
            // Filled by ref, so loading does not call SetProp.
            Unmarshal(aTran, ref m_directory_id, 0);
            Unmarshal(aTran, ref m_directory, 1);
        }
        /// <summary>
        /// Retrieves all objects mapping to the defined SQL Query List in the SQLScript.xml
        /// </summary>
        /// <param name="aTran">A Transaction to perform DataLayer activities</param>
        /// <returns>Array of objects containing all entity objects</returns>
        public static dep_directory[] RetrieveAll(Transaction aTran)
        {
            // A new command replaces whatever aTran.Cmd held before.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(dep_directory.Namespace, dep_directory.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return dep_directory.ExecuteAndConstructArray(aTran);
        }

      }

}
