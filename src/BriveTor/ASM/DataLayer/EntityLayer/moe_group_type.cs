/*
 * Maps dbo.moe_group_type rows, each an int id and a name, onto the Entity<T> base. The static
 * constructor sets the script namespace and lookup ids used for database access, and RetrieveAll
 * loads one of those scripts and lets the base build the array. ObjectFactory, BindParams, Marshal
 * and Unmarshal share the order type id, then name.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class moe_group_type : Entity<moe_group_type>
    {
        #region Private Member Variables
        private int m_type_id;
        private string m_name;
        #endregion

        #region Constructor
        static moe_group_type() 
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 9830657; RetrieveSQL = 9830913; RetrieveAllSQL = 9831169; RetrieveByValAndSQL = 9831170; RetrieveByValOrSQL = 9831171; UpdateSQL = 9831425; DeleteSQL = 9831681;
        }
        #endregion

        #region Virtual/Override Properties
        /// <summary>
        /// Unlike the other group tables this key is an int, so key_id maps straight to type_id
        /// through its setter.
        /// </summary>
        public override int key_id
        {
            get { return type_id; }
            set { type_id = value; }
        }
        #endregion

        #region Public Properties
        [SqlField] 
        public int type_id
        {
            get { return m_type_id; }
            set { m_type_id = value; SetProp("type_id"); }
        }

        [SqlField] 
        public string name
        {
            get { return m_name; }
            set { m_name = value; SetProp("name"); }
        }
        #endregion

        #region Constructors And Factory Method
        public moe_group_type()
        {
        }
        #endregion
        #region Hashing
        /// <summary>
        /// Fingerprints the table as the text of the average BINARY_CHECKSUM per row, cast to
        /// BIGINT and multiplied by 0x10000, read with nolock.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            const string cmdtxt = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_group_type] WITH (nolock)";
            aTran.Cmd.CommandText = cmdtxt;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();

            // An empty table averages to NULL and is returned as "null".
            if (System.DBNull.Value == result)
                return "null";

            return (string)result;
        }
        #endregion
        
        #region Helpers
        /// <summary>
        /// Slot 0 must hold a boxed int and slot 1 a string or null. For example, {2, "Department"}
        /// gives type 2 with that name.
        /// </summary>
        protected static moe_group_type ObjectFactory(object[] aValues)
        {
            return new moe_group_type
            {
                type_id = (int)aValues[0],
                name = (string)aValues[1],
            };
        }
        
        /// <summary>
        /// The name parameter gets size -1, unlike the fixed-width id, which gets 0.
        /// </summary>
        protected static void BindParams( Transaction aTran )
        {
            BindParam( aTran, "@type_id", DbType.Int32, 0 );
            BindParam( aTran, "@name", DbType.String, -1 );
        }

        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, type_id );
            Marshal( aTran, 1, name );
        }
        
        /// <summary>
        /// Fills the fields by ordinal without calling the setters, so SetProp is not invoked.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, out m_type_id, 0 );
            Unmarshal( aTran, out m_name, 1 );
        }
	
        
        public static moe_group_type[] RetrieveAll( Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }
        #endregion
    }
}
