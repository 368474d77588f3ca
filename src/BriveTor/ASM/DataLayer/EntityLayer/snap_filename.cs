/*
 * Maps snap_filename rows, each an id and a filename, to objects through the Entity base class.
 * Positions 0 and 1 are used alike by ObjectFactory, BindParams, Marshal and Unmarshal. Hash and
 * RetrieveAll run their own commands on the caller's Transaction.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public partial class snap_filename : Entity<snap_filename>
    {
	    #region Construction
        /// <summary>
        /// Runs once before the type is first used, and the ids are looked up with Namespace in
        /// SqlScripts.
        /// </summary>
        static snap_filename()
        {
		    Namespace      = SqlScripts.BriveTorNamespace;
		    CreateSQL      = 21692673;
		    RetrieveSQL    = 21692929;
		    RetrieveAllSQL = 21693185;
		    RetrieveByValAndSQL = 21693186;
		    RetrieveByValOrSQL = 21693187;
		    UpdateSQL      = 21693441;
		    DeleteSQL      = 21693697;
        }
		#endregion Construction

        private int m_filename_id;
        private string m_filename;

        /// <summary>
        /// filename_id is the base class key.
        /// </summary>
        public override int key_id { get { return filename_id ; } set { filename_id = value ; } }

        [ SqlField ]
        public int filename_id { get { return m_filename_id; } set { m_filename_id = value; SetProp("filename_id"); } }
        [ SqlField ]
        public string filename { get { return m_filename; } set { m_filename = value; SetProp("filename"); } }

        #region Hash
        /// <summary>
        /// Each row's BINARY_CHECKSUM becomes a bigint, is multiplied by 0x10000 and averaged, and
        /// the result is returned as text. Two rows with checksums 1 and 3 give "131072", and an
        /// empty table gives "null".
        /// </summary>
        public static string Hash( Transaction aTran )
        {
            string hash;
                
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_filename] WITH (nolock)";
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
        /// filename must be a non-null string, since a DBNull in slot 1 fails the cast.
        /// </summary>
        protected static snap_filename ObjectFactory(object[] aValues)
        {
            return new snap_filename
            {
                filename_id = (int)aValues[0],
                filename = (string)aValues[1]
            };
        }
        #endregion ObjectFactory

	    #region BindParams
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@filename_id", DbType.Int32, 0);
            BindParam(aTran, "@filename", DbType.String, 512);
        }
        #endregion BindParams

	    #region Marshalling
        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, filename_id );
            Marshal( aTran, 1, filename );
        }
        #endregion Marshalling

	    #region Unmarshalling
        /// <summary>
        /// By-ref writes go straight to the fields, skipping the setters and SetProp.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, ref m_filename_id, 0);
            Unmarshal( aTran, ref m_filename, 1);
        }
        #endregion Unmarshalling

	    #region RetrieveAll

        public static snap_filename[] RetrieveAll( Transaction aTran )
        {
            // Any command already on aTran is replaced by this fresh one.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		    aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

		    return ExecuteAndConstructArray(aTran);
        }

        #endregion RetrieveAll

   
    }
}
