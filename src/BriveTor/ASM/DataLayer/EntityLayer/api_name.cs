using System;
using System.Data;
using System.Data.Common;

// user code:
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Row of the api_name table. key_id maps onto name_id.
    /// </summary>
    [Serializable]
    public class api_name : Entity<api_name>
    {

        static api_name()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 917761;
            RetrieveSQL = 918017;
            RetrieveAllSQL = 918273;
            RetrieveByValAndSQL = 918274;
            RetrieveByValOrSQL = 918275;
            UpdateSQL = 918529;
            DeleteSQL = 918785;
        }

        private int m_name_id;
        private string m_identifier;

        /// <summary>
        /// Gets or sets the key_id value.
        /// </summary>
        public override int key_id { get { return name_id; } set { name_id = value; } }
        /// <summary>
        /// Gets or sets the name_id value.
        /// </summary>
        [SqlField]
        public int name_id { get { return m_name_id; } set { m_name_id = value; SetProp("name_id"); } }
        /// <summary>
        /// Gets or sets the identifier value.
        /// </summary>
        [SqlField]
        public string identifier { get { return m_identifier; } set { m_identifier = value; SetProp("identifier"); } }

        public api_name() {}

        /// <summary>
        /// Build a BIGINT type checksum on all rows in the api_name table.
        /// </summary>
        /// <param name="aTran">The Transaction to use (and the database to hash)</param>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Average of scaled checksums. Returns "null" when the table has no rows.
            String SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[api_name] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;

            Object result = aTran.Cmd.ExecuteScalar();
            if ( result == DBNull.Value )
                return "null";

            return (String)result;
        }

        // Create an object from the column array.  The columns are is table DB order.
        protected static api_name ObjectFactory(object[] aValues)
        {
            api_name t = new api_name();
            t.name_id = (int)aValues[0];
            // identifier may be NULL and comes back as null. name_id has no such check and throws
            // on NULL.
            t.identifier = (aValues[1] != DBNull.Value) ? (string)aValues[1] : default(string);
            return t;
        }

        // Bind our member fields to the transaction
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@name_id", DbType.Int32, 0);
            // Size 128 applies to identifier. name_id is fixed-size and passes 0.
            BindParam(aTran, "@identifier", DbType.String, 128);
        }

        // Marshal this object's members onto the transaction
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, name_id);
            // Index 1 is the second parameter bound in BindParams.
            Marshal(aTran, 1, identifier);
        }

        // Unmarshal this object's members from the transaction
        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, out m_name_id, 0);
            // Writes fields without SetProp, unlike ObjectFactory, which goes through the setters.
            Unmarshal(aTran, out m_identifier, 1);
        }

        /// <summary>
        /// Populate an array of api_name.
        /// </summary>
        public static api_name[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }

    } // end class api_name
} // end ns
