/*
 * Maps rows of the rep_report table to objects through the Entity base class. The static
 * constructor registers the script ids the base class uses, and seven SqlField properties carry
 * the columns. ObjectFactory, BindParams, Marshal and Unmarshal all address the columns by the
 * same positions, 0 for report_id through 6 for axis_four_identifier, so a column that is added or
 * moved must change in each of them. Hash and RetrieveAll run their own commands on the caller's
 * Transaction.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public partial class rep_report : Entity<rep_report>
    {
	    #region Construction
        /// <summary>
        /// Runs once before the type is first used. Each id is paired with Namespace to fetch a
        /// script from SqlScripts, as RetrieveAll does for RetrieveAllSQL.
        /// </summary>
        static rep_report()
        {
		    Namespace      = SqlScripts.BriveTorNamespace;
		    CreateSQL      = 21430529;
		    RetrieveSQL    = 21430785;
		    RetrieveAllSQL = 21431041;
		    RetrieveByValAndSQL = 21431042;
		    RetrieveByValOrSQL = 21431043;
		    UpdateSQL      = 21431297;
		    DeleteSQL      = 21431553;
        }
		#endregion Construction

        private int m_report_id;
        private string m_identifier;
        private string m_axis_one_identifier;
        private string m_axis_two_identifier;
        private string m_axis_three_identifier;
        /// <summary>
        /// A new object starts stamped with the current UTC time, and ObjectFactory and Unmarshal
        /// overwrite it with the stored value.
        /// </summary>
        private System.DateTime m_last_updated = System.DateTime.Now.ToUniversalTime();
        private string m_axis_four_identifier;

        /// <summary>
        /// Exposes report_id as the base class key, so a write through key_id also runs the
        /// report_id setter and its SetProp call.
        /// </summary>
        public override int key_id { get { return report_id ; } set { report_id = value ; } }

        [ SqlField ]
        public int report_id { get { return m_report_id; } set { m_report_id = value; SetProp("report_id"); } }
        [ SqlField ]
        public string identifier { get { return m_identifier; } set { m_identifier = value; SetProp("identifier"); } }
        [ SqlField ]
        public string axis_one_identifier { get { return m_axis_one_identifier; } set { m_axis_one_identifier = value; SetProp("axis_one_identifier"); } }
        [ SqlField ]
        public string axis_two_identifier { get { return m_axis_two_identifier; } set { m_axis_two_identifier = value; SetProp("axis_two_identifier"); } }
        [ SqlField ]
        public string axis_three_identifier { get { return m_axis_three_identifier; } set { m_axis_three_identifier = value; SetProp("axis_three_identifier"); } }
        [ SqlField ]
        public DateTime last_updated { get { return m_last_updated; } set { m_last_updated = value; SetProp("last_updated"); } }
        [ SqlField ]
        public string axis_four_identifier { get { return m_axis_four_identifier; } set { m_axis_four_identifier = value; SetProp("axis_four_identifier"); } }

        #region Hash
        /// <summary>
        /// Each row's BINARY_CHECKSUM is widened to bigint, multiplied by 0x10000 and averaged, and
        /// the average comes back as text. Rows with checksums 1 and 2 give 65536 and 131072, which
        /// average to "98304". An empty table makes AVG return NULL, which arrives as DBNull and
        /// becomes the string "null".
        /// </summary>
        public static string Hash( Transaction aTran )
        {
            string hash;
                
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_report] WITH (nolock)";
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
        /// Builds an entity from one row's values in column order. Only slot 6 may hold DBNull,
        /// which becomes a null axis_four_identifier; DBNull in any other slot fails its cast.
        /// Setting through the properties means SetProp runs for every column.
        /// </summary>
        protected static rep_report ObjectFactory(object[] aValues)
        {
            return new rep_report
            {
                report_id = (int)aValues[0],
                identifier = (string)aValues[1],
                axis_one_identifier = (string)aValues[2],
                axis_two_identifier = (string)aValues[3],
                axis_three_identifier = (string)aValues[4],
                last_updated = (DateTime)aValues[5],
                axis_four_identifier = (DBNull.Value == aValues[6])?null:(string)aValues[6]
            };
        }
        #endregion ObjectFactory

	    #region BindParams
        /// <summary>
        /// The string sizes are the declared lengths, 256 for identifier and 128 for each axis
        /// column, and 0 is passed for the fixed-width int and DateTime types.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@report_id", DbType.Int32, 0);
            BindParam(aTran, "@identifier", DbType.String, 256);
            BindParam(aTran, "@axis_one_identifier", DbType.String, 128);
            BindParam(aTran, "@axis_two_identifier", DbType.String, 128);
            BindParam(aTran, "@axis_three_identifier", DbType.String, 128);
            BindParam(aTran, "@last_updated", DbType.DateTime, 0);
            BindParam(aTran, "@axis_four_identifier", DbType.String, 128);
        }
        #endregion BindParams

	    #region Marshalling
        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, report_id );
            Marshal( aTran, 1, identifier );
            Marshal( aTran, 2, axis_one_identifier );
            Marshal( aTran, 3, axis_two_identifier );
            Marshal( aTran, 4, axis_three_identifier );
            Marshal( aTran, 5, last_updated );
            Marshal( aTran, 6, axis_four_identifier );
        }
        #endregion Marshalling

	    #region Unmarshalling
        /// <summary>
        /// Writes straight into the backing fields by ref, so unlike ObjectFactory it skips the
        /// property setters and their SetProp calls.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, ref m_report_id, 0);
            Unmarshal( aTran, ref m_identifier, 1);
            Unmarshal( aTran, ref m_axis_one_identifier, 2);
            Unmarshal( aTran, ref m_axis_two_identifier, 3);
            Unmarshal( aTran, ref m_axis_three_identifier, 4);
            Unmarshal( aTran, ref m_last_updated, 5);
            Unmarshal( aTran, ref m_axis_four_identifier, 6);
        }
        #endregion Unmarshalling

	    #region RetrieveAll

        public static rep_report[] RetrieveAll( Transaction aTran )
        {
            // Replaces any command already on aTran with a fresh one from the provider factory
            // before the RetrieveAllSQL script text is loaded.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		    aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

		    return ExecuteAndConstructArray(aTran);
        }

        #endregion RetrieveAll

   
    }
}
