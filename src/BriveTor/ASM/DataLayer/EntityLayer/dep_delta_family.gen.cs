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
    public class  dep_delta_family : Entity<dep_delta_family>
    {



        /// <summary>
        /// Pairs a pre_os_id with a post_os_id under family_id. All three start at 0.
        /// </summary>
        private int m_family_id = default(int);
        private int m_pre_os_id = default(int);
        private int m_post_os_id = default(int);

        static dep_delta_family()
        {
            // Script ids for this entity under the shared namespace. RetrieveAll uses
            // RetrieveAllSQL.
            dep_delta_family.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            dep_delta_family.CreateSQL = 7143681;
            dep_delta_family.RetrieveSQL = 7143937;
            dep_delta_family.RetrieveAllSQL = 7144193;
            dep_delta_family.RetrieveByValAndSQL = 7144194;
            dep_delta_family.RetrieveByValOrSQL = 7144195;
            dep_delta_family.UpdateSQL = 7144449;
            dep_delta_family.DeleteSQL = 7144705;
        }

        /// <summary>
        /// key_id maps to family_id through its setter, so setting the key is reported too.
        /// </summary>
        public override int key_id { get { return family_id; } set { family_id = value; } }
        /// <summary>
        /// fd_meta Database column family_id is a family_id key
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int family_id
        {
            get
            {
                return m_family_id;
            }
            set
            {
                m_family_id = value;
                // Reports the write under the property name. Direct field writes in Unmarshal skip
                // this.
                this.SetProp("family_id");
            }
        }
        /// <summary>
        /// fd_meta Database column pre_os_id is a pre_os_id key
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int pre_os_id
        {
            get
            {
                return m_pre_os_id;
            }
            set
            {
                m_pre_os_id = value;
                this.SetProp("pre_os_id");
            }
        }
        /// <summary>
        /// fd_meta Database column post_os_id is a post_os_id key
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int post_os_id
        {
            get
            {
                return m_post_os_id;
            }
            set
            {
                m_post_os_id = value;
                this.SetProp("post_os_id");
            }
        }
        /// <summary>
        /// This constructor is called to instantiate an object that represents the dep_delta_family SQL
        /// </summary>
        public dep_delta_family()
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
           // Each row's checksum is cast to BIGINT before the 65536 multiply to avoid int
           // overflow, then averaged. E.g. a single row with checksum 10 gives 655360. It is
           // order-independent, can collide, and is read under NOLOCK.
           string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[dep_delta_family] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object retHash = aTran.Cmd.ExecuteScalar();
            // An empty table makes AVG return NULL, reported as "null".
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
        /// <returns>dep_delta_family object</returns>
        protected static dep_delta_family ObjectFactory(object[] aValues)
        {
// Positional read: 0 family_id, 1 pre_os_id, 2 post_os_id. Each must unbox as int, or an
// InvalidCastException is thrown.
return new dep_delta_family{
family_id = (int)aValues[0]
, pre_os_id = (int)aValues[1]
, post_os_id = (int)aValues[2]
};

        }

        protected static void BindParams(Transaction aTran)
        {
            // Parameter names must match the scripts. Size 0 is used for Int32.
            BindParam(aTran, "@family_id", DbType.Int32, (int)0); 
            BindParam(aTran, "@pre_os_id", DbType.Int32, (int)0); 
            BindParam(aTran, "@post_os_id", DbType.Int32, (int)0); 
        }

        /// <summary>
        /// Performs data transfer of data object members to a data store through the internal
        /// aTran Transaction object.
        /// </summary>
        /// <param name="aTran">The internal transaction wrapper of a data store connection</param>
        protected override void Marshal(Transaction aTran)
        {
            // Ordinals 0 to 2 must stay aligned with ObjectFactory and Unmarshal.
            Marshal(aTran, 0, this.family_id);
            Marshal(aTran, 1, this.pre_os_id);
            Marshal(aTran, 2, this.post_os_id);
        }
        /// <summary>
        /// Performs data transfer of data object members from a data store through the internal
        /// aTran Transaction object.
        /// </summary>
        /// <param name="aTran">The internal transaction wrapper connection</param>
        protected override void Unmarshal(Transaction aTran)
        {
            // Writes fields through ref, so SetProp is never called on load.
            Unmarshal(aTran, ref m_family_id, 0);
            Unmarshal(aTran, ref m_pre_os_id, 1);
            Unmarshal(aTran, ref m_post_os_id, 2);
        }
        /// <summary>
        /// Retrieves all objects mapping to the defined SQL Query List in the SQLScript.xml
        /// </summary>
        /// <param name="aTran">A Transaction to perform DataLayer activities</param>
        /// <returns>Array of objects containing all entity objects</returns>
        public static dep_delta_family[] RetrieveAll(Transaction aTran)
        {
            // Replaces any command already on aTran.Cmd.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(dep_delta_family.Namespace, dep_delta_family.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return dep_delta_family.ExecuteAndConstructArray(aTran);
        }

      }

}
