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
    public class  dep_delta_directory_filename : Entity<dep_delta_directory_filename>
    {



        private int m_delta_directory_filename_id = default(int);
        private int m_delta_id = default(int);
        private int m_directory_id = default(int);
        private int m_filename_id = default(int);
        /// <summary>
        /// version and md5 stay null until assigned or loaded. The integer fields start at 0.
        /// </summary>
        private string m_version = default(string);
        private Int64 m_version_number = default(Int64);
        private string m_md5 = default(string);

        static dep_delta_directory_filename()
        {
            // Script ids for this entity, looked up under the shared namespace. RetrieveAll
            // depends on RetrieveAllSQL resolving to a query whose columns come back in
            // ObjectFactory order.
            dep_delta_directory_filename.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            dep_delta_directory_filename.CreateSQL = 7012609;
            dep_delta_directory_filename.RetrieveSQL = 7012865;
            dep_delta_directory_filename.RetrieveAllSQL = 7013121;
            dep_delta_directory_filename.RetrieveByValAndSQL = 7013122;
            dep_delta_directory_filename.RetrieveByValOrSQL = 7013123;
            dep_delta_directory_filename.UpdateSQL = 7013377;
            dep_delta_directory_filename.DeleteSQL = 7013633;
        }

        /// <summary>
        /// Setting key_id goes through the delta_directory_filename_id setter, so the change is
        /// reported like any other.
        /// </summary>
        public override int key_id { get { return delta_directory_filename_id; } set { delta_directory_filename_id = value; } }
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
                // Each setter reports its own property name after storing the value. A name that
                // drifts from the property no longer matches the column.
                this.SetProp("delta_directory_filename_id");
            }
        }
        /// <summary>
        /// fd_meta Database column delta_id is a delta_id key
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
                this.SetProp("delta_id");
            }
        }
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
        /// fd_meta Database column filename_id is a filename_id key
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public int filename_id
        {
            get
            {
                return m_filename_id;
            }
            set
            {
                m_filename_id = value;
                this.SetProp("filename_id");
            }
        }
        /// <summary>
        /// fd_meta Database column version is a version
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string version
        {
            get
            {
                return m_version;
            }
            set
            {
                m_version = value;
                this.SetProp("version");
            }
        }
        /// <summary>
        /// fd_meta Database column version_number is a version_number
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public Int64 version_number
        {
            get
            {
                return m_version_number;
            }
            set
            {
                m_version_number = value;
                this.SetProp("version_number");
            }
        }
        /// <summary>
        /// fd_meta Database column md5 is a md5
        /// </summary>
         [BriveTor.ASM.DataLayer.BaseLayer.SqlFieldAttribute()]
        public string md5
        {
            get
            {
                return m_md5;
            }
            set
            {
                m_md5 = value;
                this.SetProp("md5");
            }
        }
        /// <summary>
        /// This constructor is called to instantiate an object that represents the dep_delta_directory_filename SQL
        /// </summary>
        public dep_delta_directory_filename()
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
           // Per-row BINARY_CHECKSUM is cast to BIGINT before scaling by 65536 so the product
           // fits. E.g. a checksum of -2 contributes -131072. The result is an order-independent
           // average that can collide, read under NOLOCK.
           string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[dep_delta_directory_filename] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object retHash = aTran.Cmd.ExecuteScalar();
            // An empty table makes AVG return NULL, which is reported as the text "null" rather
            // than a null reference.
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
        /// <returns>dep_delta_directory_filename object</returns>
        protected static dep_delta_directory_filename ObjectFactory(object[] aValues)
        {
// Seven values are read by position, 0 to 6. Slot 5 must hold a boxed Int64, and an int there
// throws. A DBNull in version or md5 throws instead of giving null.
return new dep_delta_directory_filename{
delta_directory_filename_id = (int)aValues[0]
, delta_id = (int)aValues[1]
, directory_id = (int)aValues[2]
, filename_id = (int)aValues[3]
, version = (string)aValues[4]
, version_number = (Int64)aValues[5]
, md5 = (string)aValues[6]
};

        }

        protected static void BindParams(Transaction aTran)
        {
            // Names must match the script parameters, in column order.
            BindParam(aTran, "@delta_directory_filename_id", DbType.Int32, (int)0); 
            BindParam(aTran, "@delta_id", DbType.Int32, (int)0); 
            BindParam(aTran, "@directory_id", DbType.Int32, (int)0); 
            BindParam(aTran, "@filename_id", DbType.Int32, (int)0); 
            // 512 and 64 are the declared lengths of the version and md5 parameters. The integer
            // parameters pass 0.
            BindParam(aTran, "@version", DbType.String, (int)512); 
            BindParam(aTran, "@version_number", DbType.Int64, (int)0); 
            BindParam(aTran, "@md5", DbType.String, (int)64); 
        }

        /// <summary>
        /// Performs data transfer of data object members to a data store through the internal
        /// aTran Transaction object.
        /// </summary>
        /// <param name="aTran">The internal transaction wrapper of a data store connection</param>
        protected override void Marshal(Transaction aTran)
        {
            // Ordinals 0 to 6 must line up with BindParams, ObjectFactory and Unmarshal. Inserting
            // a column means renumbering all four.
            Marshal(aTran, 0, this.delta_directory_filename_id);
            Marshal(aTran, 1, this.delta_id);
            Marshal(aTran, 2, this.directory_id);
            Marshal(aTran, 3, this.filename_id);
            Marshal(aTran, 4, this.version);
            Marshal(aTran, 5, this.version_number);
            Marshal(aTran, 6, this.md5);
        }
        /// <summary>
        /// Performs data transfer of data object members from a data store through the internal
        /// aTran Transaction object.
        /// </summary>
        /// <param name="aTran">The internal transaction wrapper connection</param>
        protected override void Unmarshal(Transaction aTran)
        {
            // Fields are written through ref, so SetProp is not called while loading.
            Unmarshal(aTran, ref m_delta_directory_filename_id, 0);
            Unmarshal(aTran, ref m_delta_id, 1);
            Unmarshal(aTran, ref m_directory_id, 2);
            Unmarshal(aTran, ref m_filename_id, 3);
            Unmarshal(aTran, ref m_version, 4);
            Unmarshal(aTran, ref m_version_number, 5);
            Unmarshal(aTran, ref m_md5, 6);
        }
        /// <summary>
        /// Retrieves all objects mapping to the defined SQL Query List in the SQLScript.xml
        /// </summary>
        /// <param name="aTran">A Transaction to perform DataLayer activities</param>
        /// <returns>Array of objects containing all entity objects</returns>
        public static dep_delta_directory_filename[] RetrieveAll(Transaction aTran)
        {
            // Replaces any command already on aTran.Cmd before running the lookup.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(dep_delta_directory_filename.Namespace, dep_delta_directory_filename.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return dep_delta_directory_filename.ExecuteAndConstructArray(aTran);
        }

      }

}
