/*
 * Maps dbo.moe_group_installation rows onto the Entity<T> base; each row ties an installation id
 * to a group id and carries denied and direct flags and an entity id. Script ids set in the static
 * constructor drive the base class's database access, and RetrieveAll loads the retrieve-all
 * script by one of them. ObjectFactory, BindParams, Marshal and Unmarshal all use one column
 * order: row id, denied, direct, entity id, installation id, group id. Keeping the two bool
 * columns in slots 1 and 2 is part of that order.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class moe_group_installation : Entity<moe_group_installation>
    {
        #region Private Member Variables
        private long m_group_package_installation_id;
        private bool m_denied;
        private bool m_direct;
        private long m_entity_id;
        private long m_installation_id;
        private long m_group_id;
        #endregion

        #region Constructor
        /// <summary>
        /// Sets the static namespace and script lookup ids before the class is first used; the
        /// numbers carry no meaning here beyond being keys for SqlScripts.
        /// </summary>
        static moe_group_installation() 
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 9765121; RetrieveSQL = 9765377; RetrieveAllSQL = 9765633; RetrieveByValAndSQL = 9765634; RetrieveByValOrSQL = 9765635; UpdateSQL = 9765889; DeleteSQL = 9766145;
        }
        #endregion

        #region Virtual/Override Properties
        /// <summary>
        /// Unsupported because the key is 64-bit; use long_key_id, which maps to
        /// group_package_installation_id.
        /// </summary>
        public override int key_id
        {
            get{ throw new NotSupportedException(); }
            set{ throw new NotSupportedException(); }
        }

        public override long long_key_id
        {
            get { return group_package_installation_id; }
            set { group_package_installation_id = value; }
        }
        #endregion

        #region Public Properties
        [SqlField] 
        public long group_package_installation_id
        {
            get { return m_group_package_installation_id; }
            set { m_group_package_installation_id = value; SetProp("group_package_installation_id"); }
        }

        [SqlField] 
        public bool denied
        {
            get { return m_denied; }
            set { m_denied = value; SetProp("denied"); }
        }

        [SqlField] 
        public bool direct
        {
            get { return m_direct; }
            set { m_direct = value; SetProp("direct"); }
        }

        [SqlField] 
        public long entity_id
        {
            get { return m_entity_id; }
            set { m_entity_id = value; SetProp("entity_id"); }
        }

        [SqlField] 
        public long installation_id
        {
            get { return m_installation_id; }
            set { m_installation_id = value; SetProp("installation_id"); }
        }

        [SqlField] 
        public long group_id
        {
            get { return m_group_id; }
            set { m_group_id = value; SetProp("group_id"); }
        }
        #endregion

        #region Constructors And Factory Method
        public moe_group_installation()
        {
        }
        #endregion
        #region Hashing
        /// <summary>
        /// Returns a text fingerprint of the table. It averages each row's BINARY_CHECKSUM, cast to
        /// BIGINT and scaled by 0x10000, reading with nolock, so the result can reflect uncommitted
        /// rows and two different tables can produce the same value.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            const string cmdtxt = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_group_installation] WITH (nolock)";
            aTran.Cmd.CommandText = cmdtxt;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();

            // AVG of zero rows is NULL; that case is reported as "null".
            if (System.DBNull.Value == result)
                return "null";

            return (string)result;
        }
        #endregion
        
        #region Helpers
        /// <summary>
        /// Expects six values boxed as long, bool, bool, long, long, long. For example, {20L, true,
        /// false, 3L, 55L, 8L} gives row 20, denied, not direct, entity 3, installation 55, group
        /// 8. Swapping the two bools in the array would silently swap denied and direct, since both
        /// casts succeed.
        /// </summary>
        protected static moe_group_installation ObjectFactory(object[] aValues)
        {
            return new moe_group_installation
            {
                group_package_installation_id = (long)aValues[0],
                denied = (bool)aValues[1],
                direct = (bool)aValues[2],
                entity_id = (long)aValues[3],
                installation_id = (long)aValues[4],
                group_id = (long)aValues[5],
            };
        }
        
        /// <summary>
        /// Parameter order here matches the Marshal ordinals 0 to 5; all columns are fixed-width,
        /// so each gets size 0.
        /// </summary>
        protected static void BindParams( Transaction aTran )
        {
            BindParam( aTran, "@group_package_installation_id", DbType.Int64, 0 );
            BindParam( aTran, "@denied", DbType.Boolean, 0 );
            BindParam( aTran, "@direct", DbType.Boolean, 0 );
            BindParam( aTran, "@entity_id", DbType.Int64, 0 );
            BindParam( aTran, "@installation_id", DbType.Int64, 0 );
            BindParam( aTran, "@group_id", DbType.Int64, 0 );
        }

        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, group_package_installation_id );
            Marshal( aTran, 1, denied );
            Marshal( aTran, 2, direct );
            Marshal( aTran, 3, entity_id );
            Marshal( aTran, 4, installation_id );
            Marshal( aTran, 5, group_id );
        }
        
        /// <summary>
        /// Assigns the fields directly by ordinal, so no SetProp call is made while loading a row.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, out m_group_package_installation_id, 0 );
            Unmarshal( aTran, out m_denied, 1 );
            Unmarshal( aTran, out m_direct, 2 );
            Unmarshal( aTran, out m_entity_id, 3 );
            Unmarshal( aTran, out m_installation_id, 4 );
            Unmarshal( aTran, out m_group_id, 5 );
        }
	
        
        /// <summary>
        /// Starts from a new provider command so that text and parameters from an earlier call are
        /// not carried over.
        /// </summary>
        public static moe_group_installation[] RetrieveAll( Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }
        #endregion
    }
}
