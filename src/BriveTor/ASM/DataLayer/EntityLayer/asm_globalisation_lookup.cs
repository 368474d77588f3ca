using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Class <code>asm_globalisation_lookup</code> represents the entity for the table asm_globalisation_lookup
	/// </summary>
	[Serializable()]
	public class asm_globalisation_lookup: Entity<asm_globalisation_lookup>
	{
		private int m_globalisation_lookup_id;
		private int m_type_id;
		private string m_locale;
		private string m_value;
		/// <summary>
		/// Static constructor for the Entity, to set up the generic constants
		/// </summary>
		static asm_globalisation_lookup()
		{
			Namespace = SqlScripts.BriveTorNamespace; 
			// These ids are looked up together with Namespace in SqlScripts, as RetrieveAll shows,
			// so changing one selects a different script.
			CreateSQL = 0x340101;
			RetrieveSQL = 0x340201;
			RetrieveAllSQL = 0x340301;
			RetrieveByValAndSQL = 0x340302;
			RetrieveByValOrSQL = 0x340303;
			UpdateSQL = 0x340401;
			DeleteSQL = 0x340501;
		}
		#region properties
		/// <summary>
		/// Property that represents the key by the object. Required to implement this way for the base class
		/// </summary>
		public override int key_id
		{
			get { return globalisation_lookup_id;}
			set { globalisation_lookup_id = value;}
		}
		/// <summary>
		/// Property for globalisation_lookup_id [Primary Key][Type int]
		/// </summary>
		[SqlField()]
		public int globalisation_lookup_id {
			get { return m_globalisation_lookup_id; }
			set { m_globalisation_lookup_id = value; SetProp("globalisation_lookup_id");}
		}
		/// <summary>
		/// Property for type_id [Type int]
		/// </summary>
		[SqlField()]
		public int type_id {
			get { return m_type_id; }
			set { m_type_id = value; SetProp("type_id");}
		}
		/// <summary>
		/// Property for locale [Type nvarchar]
		/// </summary>
		[SqlField()]
		public string locale {
			get { return m_locale; }
			set { m_locale = value; SetProp("locale");}
		}
		/// <summary>
		/// Property for value [Type nvarchar]
		/// </summary>
		[SqlField()]
		public string value {
			get { return m_value; }
			set { m_value = value; SetProp("value");}
		}
		#endregion
		#region contructors and initialisers
		/// <summary>
		/// Default constructor to enforce use of factory methods
		/// </summary>
		public asm_globalisation_lookup()
		{
		}

		#endregion
		#region Generated Methods
		/// <summary>
		/// Method enabling checking that the database schema is equal to entity model.
		/// </summary>
		/// <returns>An nvarchar(32) representing the hash of the values <code>BINARY_CHECKSUM</code>.</returns>
		public static String Hash(
			Transaction aTran)
		{
			aTran.CreateCommand();

			// BINARY_CHECKSUM is cast to BIGINT before scaling so the multiply by 0x10000 cannot
			// overflow int. AVG of a BIGINT truncates, so scaling first keeps the fraction:
			// checksums 1 and 2 average to 98304 instead of 1. WITH (nolock) lets uncommitted rows
			// affect the result.
			String sqlCommand =  
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[asm_globalisation_lookup] WITH (nolock)";
			aTran.Cmd.CommandText = sqlCommand;

			aTran.Cmd.CommandType = CommandType.Text;
			Object val = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields NULL, which is returned as the string "null" so
			// callers always get a string to compare.
			if( DBNull.Value == val )
				return "null";
			return (string) val;
		}
		/// <summary>
		/// Method <code>ObjectFactory</code> builds a new asm_globalisation_lookup from an array of values
		/// </summary>
		/// <returns>a reference to the object created</returns>
		protected static asm_globalisation_lookup ObjectFactory(object[] aValues) 
		{
			// Element order must match the column order the scripts return and the indexes used in
			// Marshal and Unmarshal. A DBNull element makes its cast throw.
			return 
				new asm_globalisation_lookup
				{
					globalisation_lookup_id = (int) aValues[ 0 ], // int
					type_id = (int) aValues[ 1 ], // int
					locale = (string) aValues[ 2 ], // nvarchar
					value = (string) aValues[ 3 ], // nvarchar
				};
		}
		/// <summary>
		/// Method <code>BindParams</code> binds all of the formal parameters for the SQL statements to the fields in the entity
		/// </summary>
		protected static void BindParams(
			Transaction aTran) 
		{
			BindParam(aTran, "@globalisation_lookup_id", DbType.Int32, 0);
			BindParam(aTran, "@type_id", DbType.Int32, 0);
			// The locale parameter is sized 10 and value 512. The names must match the parameter
			// names used in the scripts.
			BindParam(aTran, "@locale", DbType.String, 10);
			BindParam(aTran, "@value", DbType.String, 512);
		}
		/// <summary>
		/// Method <code>Marshal</code> marshals the paramters for the script
		/// </summary>
		protected override void Marshal(
			Transaction aTran)
		{
			base.Marshal(aTran, 0, globalisation_lookup_id);
			base.Marshal(aTran, 1, type_id);
			base.Marshal(aTran, 2, locale);
			base.Marshal(aTran, 3, value);
		}

		/// <summary>
		/// Method <code>Unmarshal</code> unmarshals the paramters for the script
		/// </summary>
		protected override void Unmarshal(
			Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_globalisation_lookup_id, 0);
			base.Unmarshal(aTran, ref m_type_id, 1);
			base.Unmarshal(aTran, ref m_locale, 2);
			base.Unmarshal(aTran, ref m_value, 3);
		}
		/// <summary>
		/// Method <code>RetrieveAll</code> gets a reference to all asm_globalisation_lookups defined in the table
		/// </summary>
		/// <returns>asm_globalisation_lookup[]</returns>
		public static asm_globalisation_lookup[] RetrieveAll(
			Transaction aTran) 
		{
			// A fresh command replaces whatever aTran.Cmd held before.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

		#endregion // Generated Methods

        /// <summary>
        /// Escapes single quotes so a value can be placed inside a SQL string literal
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            // Doubling quotes keeps a value inside a single-quoted literal, so O'Neil becomes
            // O''Neil. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Gett all of the values AND description in the lookup tabke
        /// </summary>
	    public static DataTable GetStringsByType(Transaction tran, string LookupType)
	    {
	        // Load the SQL script
	        var sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_glogalisation_lookup.get_values_by_type.sql");
	        // The value is substituted into the script text, not bound as a parameter, which is
	        // why it is escaped first. String.Replace with a null replacement removes the
	        // placeholder, so a null LookupType leaves it empty.
	        sql = sql.Replace("{Lookup_Type_Description}", EscapeSqlLiteral(LookupType));

            // Populate as a datatable
            var db = tran.ProviderFactory.CreateDataAdapter();
            db.SelectCommand = tran.CreateCommand();
            db.SelectCommand.CommandText = sql;

	        var datatable = new DataTable();
            db.Fill(datatable);
	        
	        return datatable;

	    }

        /// <summary>
        /// Retrieve the strigns by type and locale
        /// </summary>
	    public static DataTable GetStringsByTypeForLocales(Transaction tran, string LookupType, string[] locales, bool invert)
	    {
            // Work out the locale string
	        StringBuilder sbLocales = new StringBuilder();
            // The comma is added only once something has been appended, so {"en-GB","fr"} gives
            // 'en-GB','fr'. An empty array gives an empty list, a null array throws here, and a
            // null element becomes ''.
            foreach (var locale in locales)
                sbLocales.Append(string.Format("{1}'{0}'", EscapeSqlLiteral(locale), sbLocales.Length > 0 ? "," : ""));

            // Load the SQL script
            var sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_glogalisation_lookup.get_values_by_type_for_locales.sql");
            sql = sql.Replace("{Lookup_Type_Description}", EscapeSqlLiteral(LookupType));
            // When invert is false the placeholder is removed, leaving the condition unnegated.
            sql = sql.Replace("{INVERT}", invert ? "NOT" : "");
            sql = sql.Replace("{LOCALES}", sbLocales.ToString());

            // Populate as a datatable
            var db = tran.ProviderFactory.CreateDataAdapter();
            db.SelectCommand = tran.CreateCommand();
            db.SelectCommand.CommandText = sql;

            var datatable = new DataTable();
            db.Fill(datatable);

	        return datatable;
        }
	}
}
