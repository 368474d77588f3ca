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
    public partial class  dep_delta : Entity<dep_delta>
    {



        private int m_delta_id = default(int);
        private int m_pre_image_id = default(int);
        private int m_post_image_id = default(int);
        /// <summary>
        /// A new instance is stamped with the UTC time of construction. ObjectFactory and Unmarshal
        /// overwrite this with the stored value.
        /// </summary>
        private DateTime m_delta_date = System.DateTime.Now.ToUniversalTime();

        static dep_delta()
        {
            // Each id below keys a script in SqlScripts under this namespace. RetrieveAll looks
            // its query up by RetrieveAllSQL. These run once, before the type is first used.
            dep_delta.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            dep_delta.CreateSQL = 6947073;
            dep_delta.RetrieveSQL = 6947329;
            dep_delta.RetrieveAllSQL = 6947585;
            dep_delta.RetrieveByValAndSQL = 6947586;
            dep_delta.RetrieveByValOrSQL = 6947587;
            dep_delta.UpdateSQL = 6947841;
            dep_delta.DeleteSQL = 6948097;
        }

        /// <summary>
        /// Routes the generic key through the delta_id setter, so SetProp also runs when the key is
        /// set.
        /// </summary>
        public override int key_id { get { return delta_id; } set { delta_id = value; } }
        /// <summary>
        /// fd_meta Database column delta_id is a unique number
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int delta_id
        {
            get
            {
                return m_delta_id;
            }
            set
            {
                m_delta_id = value;
                // The name passed matches the property, so every write through the setter is
                // reported. Field writes in Unmarshal skip this.
                this.SetProp("delta_id");
            }
        }
        /// <summary>
        /// fd_meta Database column pre_image_id is a pre image
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int pre_image_id
        {
            get
            {
                return m_pre_image_id;
            }
            set
            {
                m_pre_image_id = value;
                this.SetProp("pre_image_id");
            }
        }
        /// <summary>
        /// fd_meta Database column post_image_id is a post image
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int post_image_id
        {
            get
            {
                return m_post_image_id;
            }
            set
            {
                m_post_image_id = value;
                this.SetProp("post_image_id");
            }
        }
        /// <summary>
        /// Database column delta_date
        /// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public DateTime delta_date
        {
            get
            {
                return m_delta_date;
            }
            set
            {
                m_delta_date = value;
                this.SetProp("delta_date");
            }
        }
        /// <summary>
        /// This constructor is called to instantiate an object that represents the dep_delta SQL
        /// </summary>
        public dep_delta()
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
           // Each row's BINARY_CHECKSUM is widened to BIGINT before the multiply by 0x10000
           // (65536), so it cannot overflow int. E.g. checksums 3 and 5 become 196608 and 327680,
           // which average to 262144. The average ignores row order, and different contents can
           // share a value. NOLOCK also reads uncommitted rows.
           string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[dep_delta] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object retHash = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which comes back as the string "null".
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
        /// <returns>dep_delta object</returns>
        protected static dep_delta ObjectFactory(object[] aValues)
        {
// Values are taken by position: 0 id, 1 pre image, 2 post image, 3 date. Unboxing needs the exact
// type, so a DBNull or a long in a slot throws InvalidCastException.
return new dep_delta{
delta_id = (int)aValues[0]
, pre_image_id = (int)aValues[1]
, post_image_id = (int)aValues[2]
, delta_date = (DateTime)aValues[3]
};

        }

        /// <summary>
        /// Parameter names must match those the scripts use. Size 0 is passed for these fixed-width
        /// types.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@delta_id", DbType.Int32, (int)0); 
            BindParam(aTran, "@pre_image_id", DbType.Int32, (int)0); 
            BindParam(aTran, "@post_image_id", DbType.Int32, (int)0); 
            BindParam(aTran, "@delta_date", DbType.DateTime, (int)0); 
        }

        /// <summary>
        /// Performs data transfer of data object members to a data store through the internal
        /// aTran Transaction object.
        /// </summary>
        /// <param name="aTran">The internal transaction wrapper of a data store connection</param>
        protected override void Marshal(Transaction aTran)
        {
            // Ordinals follow the same column order as ObjectFactory and Unmarshal. Reordering one
            // without the others puts values in the wrong columns.
            Marshal(aTran, 0, this.delta_id);
            Marshal(aTran, 1, this.pre_image_id);
            Marshal(aTran, 2, this.post_image_id);
            Marshal(aTran, 3, this.delta_date);
        }
        /// <summary>
        /// Performs data transfer of data object members from a data store through the internal
        /// aTran Transaction object.
        /// </summary>
        /// <param name="aTran">The internal transaction wrapper connection</param>
        protected override void Unmarshal(Transaction aTran)
        {
            // Fields are filled by ref, bypassing the setters, so loading never calls SetProp.
            Unmarshal(aTran, ref m_delta_id, 0);
            Unmarshal(aTran, ref m_pre_image_id, 1);
            Unmarshal(aTran, ref m_post_image_id, 2);
            Unmarshal(aTran, ref m_delta_date, 3);
        }
        /// <summary>
        /// Retrieves all objects mapping to the defined SQL Query List in the SQLScript.xml
        /// </summary>
        /// <param name="aTran">A Transaction to perform DataLayer activities</param>
        /// <returns>Array of objects containing all entity objects</returns>
        public static dep_delta[] RetrieveAll(Transaction aTran)
        {
            // A fresh command replaces whatever aTran.Cmd held before.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(dep_delta.Namespace, dep_delta.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return dep_delta.ExecuteAndConstructArray(aTran);
        }

      }

}
