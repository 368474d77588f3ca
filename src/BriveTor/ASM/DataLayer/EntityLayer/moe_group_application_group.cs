/*
 * Maps rows of the dbo.moe_group_application_group table onto an Entity<T> subclass; each row
 * links a 64-bit group id to a 32-bit application group id and carries a direct flag. The static
 * constructor gives the base class a script namespace and numeric script ids, and RetrieveAll uses
 * one of those ids to load its query text. ObjectFactory, BindParams, Marshal and Unmarshal all
 * share one column order: row id, group id, application group id, direct. Changing that order in
 * one of them without the others would put values in the wrong columns.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class moe_group_application_group : Entity<moe_group_application_group>
    {
        #region Private Member Variables
        private long m_moe_group_application_group_id;
        private long m_moe_group_id;
        private int m_application_group_id;
        private bool m_direct;
        #endregion

        #region Constructor
        /// <summary>
        /// Sets the statics the base class uses to look up SQL scripts, before any member of this
        /// class is used; the numbers serve only as keys passed to SqlScripts.GetSqlScript.
        /// </summary>
        static moe_group_application_group() 
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 9634049; RetrieveSQL = 9634305; RetrieveAllSQL = 9634561; RetrieveByValAndSQL = 9634562; RetrieveByValOrSQL = 9634563; UpdateSQL = 9634817; DeleteSQL = 9635073;
        }
        #endregion

        #region Virtual/Override Properties
        /// <summary>
        /// The key is 64-bit, so the int key throws in both directions and callers must go through
        /// long_key_id.
        /// </summary>
        public override int key_id
        {
            get{ throw new NotSupportedException(); }
            set{ throw new NotSupportedException(); }
        }

        /// <summary>
        /// Goes through the row id property rather than the field, so setting the key also calls
        /// SetProp.
        /// </summary>
        public override long long_key_id
        {
            get { return moe_group_application_group_id; }
            set { moe_group_application_group_id = value; }
        }
        #endregion

        #region Public Properties
        [SqlField] 
        public long moe_group_application_group_id
        {
            get { return m_moe_group_application_group_id; }
            set { m_moe_group_application_group_id = value; SetProp("moe_group_application_group_id"); }
        }

        [SqlField] 
        public long moe_group_id
        {
            get { return m_moe_group_id; }
            set { m_moe_group_id = value; SetProp("moe_group_id"); }
        }

        [SqlField] 
        public int application_group_id
        {
            get { return m_application_group_id; }
            set { m_application_group_id = value; SetProp("application_group_id"); }
        }

        [SqlField] 
        public bool direct
        {
            get { return m_direct; }
            set { m_direct = value; SetProp("direct"); }
        }
        #endregion

        #region Constructors And Factory Method
        public moe_group_application_group()
        {
        }
        #endregion
        #region Hashing
        /// <summary>
        /// Fingerprints the whole table. SQL Server takes the BINARY_CHECKSUM of each row, averages
        /// the values as BIGINT scaled by 0x10000 and returns the result as text, reading with
        /// nolock. Identical contents give identical strings, but different contents can collide.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            const string cmdtxt = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_group_application_group] WITH (nolock)";
            aTran.Cmd.CommandText = cmdtxt;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();

            // AVG over an empty table yields SQL NULL, which arrives as DBNull and becomes the
            // literal string "null".
            if (System.DBNull.Value == result)
                return "null";

            return (string)result;
        }
        #endregion
        
        #region Helpers
        /// <summary>
        /// Unboxes by position, so each element must be boxed as exactly long, long, int, bool. For
        /// example, {7L, 12L, 3, true} gives row 7 linking group 12 directly to application group
        /// 3, while a boxed int in slot 0 throws InvalidCastException.
        /// </summary>
        protected static moe_group_application_group ObjectFactory(object[] aValues)
        {
            return new moe_group_application_group
            {
                moe_group_application_group_id = (long)aValues[0],
                moe_group_id = (long)aValues[1],
                application_group_id = (int)aValues[2],
                direct = (bool)aValues[3],
            };
        }
        
        /// <summary>
        /// Declares the parameters in the same order as Marshal's ordinals 0 to 3, with size 0 for
        /// these fixed-width types.
        /// </summary>
        protected static void BindParams( Transaction aTran )
        {
            BindParam( aTran, "@moe_group_application_group_id", DbType.Int64, 0 );
            BindParam( aTran, "@moe_group_id", DbType.Int64, 0 );
            BindParam( aTran, "@application_group_id", DbType.Int32, 0 );
            BindParam( aTran, "@direct", DbType.Boolean, 0 );
        }

        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, moe_group_application_group_id );
            Marshal( aTran, 1, moe_group_id );
            Marshal( aTran, 2, application_group_id );
            Marshal( aTran, 3, direct );
        }
        
        /// <summary>
        /// Writes the backing fields directly, so unlike ObjectFactory it bypasses the setters and
        /// SetProp.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, out m_moe_group_application_group_id, 0 );
            Unmarshal( aTran, out m_moe_group_id, 1 );
            Unmarshal( aTran, out m_application_group_id, 2 );
            Unmarshal( aTran, out m_direct, 3 );
        }
	
        
        /// <summary>
        /// Replaces the transaction's command with a new one from its provider factory before
        /// setting the script text, so no earlier command object is reused.
        /// </summary>
        public static moe_group_application_group[] RetrieveAll( Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }
        #endregion
    }
}
