using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Row of the msi_odbcsourceattribute table. Columns 0 to 4 share one order across
    /// ObjectFactory, Marshal, Unmarshal and BindParams, and a change to the columns must reach all
    /// of them.
    /// </summary>
    [Serializable]
    public class msi_odbcsourceattribute : Entity<msi_odbcsourceattribute>
    {
        /// <summary>
        /// Setting key_id goes through the odbcsourceattribute_id setter and so through SetProp.
        /// </summary>
        public override int key_id { get { return odbcsourceattribute_id; } set { odbcsourceattribute_id = value; } }
          
        /// <summary>
        /// Script ids used with Namespace in GetSqlScript. They must not collide with another
        /// entity's ids in the same namespace.
        /// </summary>
        static msi_odbcsourceattribute()
        {
	Namespace = SqlScripts.BriveTorNamespace;
	CreateSQL = 15597825;
	RetrieveSQL = 15598081;
	RetrieveAllSQL = 15598337;
	RetrieveByValAndSQL = 15598338;
	RetrieveByValOrSQL = 15598339;
	UpdateSQL = 15598593;
	DeleteSQL = 15598849;

        }
        #region fields - mapping to the database for this entity

        int m_odbcsourceattribute_id;
        int m_application_id;
        string m_datasource_;
        string m_attribute;
        string m_value;

        #endregion fields - mapping to the database for this entity

	#region members - mapping to the database for this entity

        /// <summary>
        /// Setters call SetProp after storing. Unmarshal fills the m_ fields by ref and skips
        /// SetProp.
        /// </summary>
        [SqlField]
        public int odbcsourceattribute_id
        {
        	get { return m_odbcsourceattribute_id; }
        	set {  m_odbcsourceattribute_id = value; SetProp("odbcsourceattribute_id"); }
        }

        [SqlField]
        public int application_id
        {
        	get { return m_application_id; }
        	set {  m_application_id = value; SetProp("application_id"); }
        }

        [SqlField]
        public string datasource_
        {
        	get { return m_datasource_; }
        	set {  m_datasource_ = value; SetProp("datasource_"); }
        }

        [SqlField]
        public string attribute
        {
        	get { return m_attribute; }
        	set {  m_attribute = value; SetProp("attribute"); }
        }

        [SqlField]
        public string value
        {
        	get { return m_value; }
        	set {  m_value = value; SetProp("value"); }
        }

	#endregion members - mapping to the database for this entity
    
        public msi_odbcsourceattribute()
        {
        }

        //
        // public methods

        public static string Hash(Transaction aTran)
        {   
           aTran.CreateCommand();

	    // Each BIGINT checksum is multiplied by 0x10000 before AVG so that the average keeps 16
	    // fractional bits. Example: rows with checksums 3 and 4 give 229376, which is 3.5 times
	    // 65536, where the plain average would be 3. Nolock lets uncommitted rows affect the
	    // result.
	    string SQLcmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                    "FROM [dbo].[msi_odbcsourceattribute] WITH (nolock)";

            aTran.Cmd.CommandText = SQLcmd;
            aTran.Cmd.CommandType = CommandType.Text;

            object o = aTran.Cmd.ExecuteScalar();

            // AVG over no rows is NULL, returned here as the string "null".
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
        protected static msi_odbcsourceattribute ObjectFactory(object[] aValues)
        {
            // Setters run for each value, so SetProp is called. The id columns throw
            // InvalidCastException if DBNull. The string columns map DBNull to null.
            return new msi_odbcsourceattribute()
            {
                odbcsourceattribute_id = (int)aValues[0],
                application_id = (int)aValues[1],
                datasource_ = aValues[2] == DBNull.Value ? null : (string)aValues[2],
                attribute = aValues[3] == DBNull.Value ? null : (string)aValues[3],
                value = aValues[4] == DBNull.Value ? null : (string)aValues[4]            };
        }

        //
        // binding and marshaling methods

        /// <summary>
        /// Binds the collection parameters.
        /// </summary>
        /// <param name="aTran">A transaction.</param>
        protected static void BindParams(Transaction aTran)
        {
            // value is bound at 1024 and the other strings at 512. The names must match the
            // parameters in the scripts.
            BindParam(aTran, "@odbcsourceattribute_id", DbType.Int32);
            BindParam(aTran, "@application_id", DbType.Int32);
            BindParam(aTran, "@datasource_", DbType.String, 512);
            BindParam(aTran, "@attribute", DbType.String, 512);
            BindParam(aTran, "@value", DbType.String, 1024);
        }

        /// <summary>
        /// marshals the specified a transaction.
        /// </summary>
        /// <param name="aTran">A transaction.</param>
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, odbcsourceattribute_id);
	    Marshal(aTran, 1, application_id);
	    Marshal(aTran, 2, datasource_);
	    Marshal(aTran, 3, attribute);
	    Marshal(aTran, 4, value);

        }

        /// <summary>
        /// Unmarshals the specified a transaction.
        /// </summary>
        /// <param name="aTran">A transaction.</param>
        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref m_odbcsourceattribute_id, 0);
            Unmarshal(aTran, ref m_application_id, 1);
            Unmarshal(aTran, ref m_datasource_, 2);
            Unmarshal(aTran, ref m_attribute, 3);
            Unmarshal(aTran, ref m_value, 4);
        }

        /// <summary>
        /// Retrieves all.
        /// </summary>
        /// <param name="aTran">A tran.</param>
        /// <returns>An array of all objects</returns>
        public static msi_odbcsourceattribute[] RetrieveAll(Transaction aTran)
        {
            // Replacing Cmd keeps parameters from a previous command off this query.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }
    }
}
