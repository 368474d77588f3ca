/*
 * Maps rows of ODBC translator data to objects and back through the Entity base class. The static
 * constructor sets Namespace and the script ids used to look up SQL text. One column order, from
 * odbctranslator_id at position 0 to file_setup at position 6, is shared by BindParams,
 * ObjectFactory, Marshal and Unmarshal. RetrieveAll fetches its script text and hands the command
 * on aTran to ExecuteAndConstructArray. Hash builds a checksum string over the whole table with
 * inline SQL. Each setter records its column name through SetProp after storing the value.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_odbctranslator : Entity<msi_odbctranslator>
    {
        /// <summary>
        /// The key is odbctranslator_id itself, and writes through key_id reach that setter and its
        /// SetProp call.
        /// </summary>
        public override int key_id { get { return odbctranslator_id; } set { odbctranslator_id = value; } }
          
        static msi_odbctranslator()
        {
	// Runs once, before first use of the class. RetrieveAll passes Namespace together with
	// RetrieveAllSQL to SqlScripts.Singleton.GetSqlScript, so these values decide which script
	// text it receives.
	Namespace = SqlScripts.BriveTorNamespace;
	CreateSQL = 15663361;
	RetrieveSQL = 15663617;
	RetrieveAllSQL = 15663873;
	RetrieveByValAndSQL = 15663874;
	RetrieveByValOrSQL = 15663875;
	UpdateSQL = 15664129;
	DeleteSQL = 15664385;

        }
        #region fields - mapping to the database for this entity

        int m_odbctranslator_id;
        int m_application_id;
        string m_translator;
        string m_component_;
        string m_description;
        string m_file_;
        string m_file_setup;

        #endregion fields - mapping to the database for this entity

	#region members - mapping to the database for this entity

        [SqlField]
        public int odbctranslator_id
        {
        	get { return m_odbctranslator_id; }
        	set {  m_odbctranslator_id = value; SetProp("odbctranslator_id"); }
        }

        [SqlField]
        public int application_id
        {
        	get { return m_application_id; }
        	set {  m_application_id = value; SetProp("application_id"); }
        }

        [SqlField]
        public string translator
        {
        	get { return m_translator; }
        	set {  m_translator = value; SetProp("translator"); }
        }

        [SqlField]
        public string component_
        {
        	get { return m_component_; }
        	set {  m_component_ = value; SetProp("component_"); }
        }

        [SqlField]
        public string description
        {
        	get { return m_description; }
        	set {  m_description = value; SetProp("description"); }
        }

        [SqlField]
        public string file_
        {
        	get { return m_file_; }
        	set {  m_file_ = value; SetProp("file_"); }
        }

        [SqlField]
        public string file_setup
        {
        	get { return m_file_setup; }
        	set {  m_file_setup = value; SetProp("file_setup"); }
        }

	#endregion members - mapping to the database for this entity
    
        public msi_odbctranslator()
        {
        }

        //
        // public methods

        public static string Hash(Transaction aTran)
        {   
           // The following lines assume CreateCommand has put a usable command into aTran.Cmd.
           aTran.CreateCommand();

	    // Per-row BINARY_CHECKSUM values are cast to BIGINT and multiplied by 0x10000 (65536)
	    // before AVG, so the fractional part of the average survives integer arithmetic. For
	    // example, checksums 3 and 4 become 196608 and 262144 and average to 229376, not 3. WITH
	    // (nolock) reads without waiting on locks, so uncommitted rows from other transactions can
	    // affect the result.
	    string SQLcmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                    "FROM [dbo].[msi_odbctranslator] WITH (nolock)";

            aTran.Cmd.CommandText = SQLcmd;
            aTran.Cmd.CommandType = CommandType.Text;

            // AVG always returns one row; on an empty table its value is NULL.
            object o = aTran.Cmd.ExecuteScalar();

            // DBNull becomes the text "null". Any other value is already a string because of the
            // NVARCHAR cast.
            if (o is DBNull)
                return "null";
            else
                return (string)o;   
	    
        }	

        //
        // retrieve methods (static)

        /// <summary>
        /// THIS METHOD MUST NOT BU PUBLIC, to prevent the construction of objects that are not in the cache
        /// Any new object must go into the cache. An object, being not NEW, will be constructed in this method
        /// Any object constructed here will reflect its value in the database.
        /// </summary>
        /// <param name="aValues">The values.</param>
        /// <returns></returns>
        protected static msi_odbctranslator ObjectFactory(object[] aValues)
        {
            // The id columns at positions 0 and 1 are cast directly to int and cannot be DBNull.
            // The remaining string columns map DBNull to null. Going through the properties
            // triggers SetProp for each column.
            return new msi_odbctranslator()
            {
                odbctranslator_id = (int)aValues[0],
                application_id = (int)aValues[1],
                translator = aValues[2] == DBNull.Value ? null : (string)aValues[2],
                component_ = aValues[3] == DBNull.Value ? null : (string)aValues[3],
                description = aValues[4] == DBNull.Value ? null : (string)aValues[4],
                file_ = aValues[5] == DBNull.Value ? null : (string)aValues[5],
                file_setup = aValues[6] == DBNull.Value ? null : (string)aValues[6]            };
        }

        //
        // binding and marshaling methods

        /// <summary>
        /// Binds the collection parameters.
        /// </summary>
        /// <param name="aTran">A transaction.</param>
        protected static void BindParams(Transaction aTran)
        {
            // Same order as the Marshal and Unmarshal positions. Integer parameters take no size,
            // strings take 512, and description takes 1024.
            BindParam(aTran, "@odbctranslator_id", DbType.Int32);
            BindParam(aTran, "@application_id", DbType.Int32);
            BindParam(aTran, "@translator", DbType.String, 512);
            BindParam(aTran, "@component_", DbType.String, 512);
            BindParam(aTran, "@description", DbType.String, 1024);
            BindParam(aTran, "@file_", DbType.String, 512);
            BindParam(aTran, "@file_setup", DbType.String, 512);
        }

        /// <summary>
        /// marshals the specified a transaction.
        /// </summary>
        /// <param name="aTran">A transaction.</param>
        protected override void Marshal(Transaction aTran)
        {
            // Positions 0 to 6 must stay aligned with BindParams, ObjectFactory and Unmarshal when
            // a column is added or moved.
            Marshal(aTran, 0, odbctranslator_id);
	    Marshal(aTran, 1, application_id);
	    Marshal(aTran, 2, translator);
	    Marshal(aTran, 3, component_);
	    Marshal(aTran, 4, description);
	    Marshal(aTran, 5, file_);
	    Marshal(aTran, 6, file_setup);

        }

        /// <summary>
        /// Unmarshals the specified a transaction.
        /// </summary>
        /// <param name="aTran">A transaction.</param>
        protected override void Unmarshal(Transaction aTran)
        {
            // Fills the backing fields by ref, bypassing the setters, so SetProp is not called as
            // it is in ObjectFactory.
            Unmarshal(aTran, ref m_odbctranslator_id, 0);
            Unmarshal(aTran, ref m_application_id, 1);
            Unmarshal(aTran, ref m_translator, 2);
            Unmarshal(aTran, ref m_component_, 3);
            Unmarshal(aTran, ref m_description, 4);
            Unmarshal(aTran, ref m_file_, 5);
            Unmarshal(aTran, ref m_file_setup, 6);
        }

        /// <summary>
        /// Retrieves all.
        /// </summary>
        /// <param name="aTran">A tran.</param>
        /// <returns>An array of all objects</returns>
        public static msi_odbctranslator[] RetrieveAll(Transaction aTran)
        {
            // A new command from the provider factory replaces the one on aTran before the
            // RetrieveAll script text is loaded.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            // ExecuteAndConstructArray uses the command now held by aTran to produce the returned
            // array.
            return ExecuteAndConstructArray(aTran);
        }
    }
}
