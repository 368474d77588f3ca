/*
 * Maps snap_directory rows, each a path with a parent_id, to objects through the Entity base
 * class. Column positions 0 to 2 are shared by ObjectFactory, BindParams, Marshal and Unmarshal.
 * The static constructor supplies the script ids that the base class uses.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public partial class snap_directory : Entity<snap_directory>
    {
	    #region Construction
        /// <summary>
        /// Runs once before the type is first used, and each id is looked up together with
        /// Namespace in SqlScripts.
        /// </summary>
        static snap_directory()
        {
		    Namespace      = SqlScripts.BriveTorNamespace;
		    CreateSQL      = 21627137;
		    RetrieveSQL    = 21627393;
		    RetrieveAllSQL = 21627649;
		    RetrieveByValAndSQL = 21627650;
		    RetrieveByValOrSQL = 21627651;
		    UpdateSQL      = 21627905;
		    DeleteSQL      = 21628161;
        }
		#endregion Construction

        private int m_directory_id;
        private string m_path;
        private int m_parent_id;

        /// <summary>
        /// directory_id is the key that the base class reads and writes.
        /// </summary>
        public override int key_id { get { return directory_id ; } set { directory_id = value ; } }

        [ SqlField ]
        public int directory_id { get { return m_directory_id; } set { m_directory_id = value; SetProp("directory_id"); } }
        [ SqlField ]
        public string path { get { return m_path; } set { m_path = value; SetProp("path"); } }
        [ SqlField ]
        public int parent_id { get { return m_parent_id; } set { m_parent_id = value; SetProp("parent_id"); } }

        #region Hash
        /// <summary>
        /// Returns as text the average of each row's BINARY_CHECKSUM cast to bigint and multiplied
        /// by 0x10000. With no rows, AVG is NULL and the string "null" comes back.
        /// </summary>
        public static string Hash( Transaction aTran )
        {
            string hash;
                
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_directory] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == result)
            {
                hash = "null";
            }
            else
            {
                hash = (string)result;
            }

            return hash;
        }
        #endregion Hash

	    #region ObjectFactory
        /// <summary>
        /// All three slots are cast directly, so parent_id must be a non-null int and path a
        /// non-null string.
        /// </summary>
        protected static snap_directory ObjectFactory(object[] aValues)
        {
            return new snap_directory
            {
                directory_id = (int)aValues[0],
                path = (string)aValues[1],
                parent_id = (int)aValues[2]
            };
        }
        #endregion ObjectFactory

	    #region BindParams
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@directory_id", DbType.Int32, 0);
            BindParam(aTran, "@path", DbType.String, 512);
            BindParam(aTran, "@parent_id", DbType.Int32, 0);
        }
        #endregion BindParams

	    #region Marshalling
        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, directory_id );
            Marshal( aTran, 1, path );
            Marshal( aTran, 2, parent_id );
        }
        #endregion Marshalling

	    #region Unmarshalling
        /// <summary>
        /// Unlike ObjectFactory, writes the fields by ref and so makes no SetProp calls.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, ref m_directory_id, 0);
            Unmarshal( aTran, ref m_path, 1);
            Unmarshal( aTran, ref m_parent_id, 2);
        }
        #endregion Unmarshalling

	    #region RetrieveAll

        public static snap_directory[] RetrieveAll( Transaction aTran )
        {
            // The fresh command replaces any previous one on aTran before the RetrieveAllSQL
            // script is loaded.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		    aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

		    return ExecuteAndConstructArray(aTran);
        }

        #endregion RetrieveAll

   
    }
}
