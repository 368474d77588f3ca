/*
 * Maps three tables, data_product_settings, data_row and data_source, to entity classes built on
 * Entity<T>. Each class's static constructor stores the script identifiers its base type uses.
 * RetrieveAll, for example, looks up its SQL text in SqlScripts by Namespace and RetrieveAllSQL.
 * Every column setter passes its column name to SetProp. ObjectFactory, BindParams, Marshal and
 * Unmarshal all handle columns in one positional order. The find methods turn the fields already
 * set on an instance into ClauseBuilder clauses for LookupWhere. Hash returns a per-table checksum
 * string, and CreateDataSourceSetting updates or inserts a named setting for a data source.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer
{
	namespace EntityLayer
	{
		[Serializable]
		public class data_product_settings : Entity<data_product_settings>
		{
			/// <summary>
			/// The two foreign keys are nullable because ObjectFactory maps database NULL to null
			/// for them; the other integer columns are read as plain ints.
			/// </summary>
			private Nullable<int> m_source_trust_id = null;
			private Nullable<int> m_column_mapping_id = null;

			static data_product_settings()
			{
				// These identifiers are the statics the base type reads when it needs a script;
				// RetrieveAll passes Namespace and RetrieveAllSQL to
				// SqlScripts.Singleton.GetSqlScript.
				Namespace = SqlScripts.BriveTorNamespace;
				CreateSQL = 0x5E0101;
				RetrieveSQL = 0x5E0201;
				RetrieveAllSQL = 0x5E0301;
				RetrieveByValAndSQL = 0x5E0302;
				RetrieveByValOrSQL = 0x5E0303;
				UpdateSQL = 0x5E0401;
				DeleteSQL = 0x5E0501;
			}

			/// <summary>
			/// Routes the base type's generic key through product_settings_id, so setting key_id
			/// also calls SetProp for that column.
			/// </summary>
			public override int key_id
			{
				get { return product_settings_id; }
				set { product_settings_id = value; }
			}
			#region public properties
			private int m_product_settings_id;
			[SqlField]
			public int product_settings_id { get { return m_product_settings_id; } set { m_product_settings_id = value; SetProp("product_settings_id"); } }

			private int m_setting_id;
			[SqlField]
			public int setting_id { get { return m_setting_id; } set { m_setting_id = value; SetProp("setting_id"); } }

			private int m_source_id;
			[SqlField]
			public int source_id { get { return m_source_id; } set { m_source_id = value; SetProp("source_id"); } }

			[SqlField]
			public Nullable<int> source_trust_id { get { return m_source_trust_id; } set { m_source_trust_id = value; SetProp("source_trust_id"); } }

			[SqlField]
			public Nullable<int> column_mapping_id { get { return m_column_mapping_id; } set { m_column_mapping_id = value; SetProp("column_mapping_id"); } }

			private string m_description;
			[SqlField]
			public string description { get { return m_description; } set { m_description = value; SetProp("description"); } }

			#endregion

			public data_product_settings() : base() {}

			#region native methods
			
			/// <summary>
			/// Averages a checksum of every row and returns the result as text, so equal strings
			/// from two calls suggest the table contents did not change. An empty table makes AVG
			/// yield NULL, which comes back as the literal string "null" rather than a null
			/// reference. The nolock hint reads without taking shared locks, so uncommitted rows
			/// can affect the value.
			/// </summary>
			public static string Hash(Transaction aTran)
			{
				aTran.CreateCommand();
				string cmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_product_settings] WITH (nolock)";
				aTran.Cmd.CommandText = cmd;
				aTran.Cmd.CommandType = CommandType.Text;
				object result = aTran.Cmd.ExecuteScalar();
				if (System.DBNull.Value == result)
				{
					return "null";
				}
        
				return (string) result;
			}

			/// <summary>
			/// Builds an instance from one row whose values arrive by position: 0 is
			/// product_settings_id through 5 is description. Index 3, 4 and 5 check for DBNull
			/// first; the others are cast directly and need non-null values.
			/// </summary>
			protected static data_product_settings ObjectFactory(object[] aValues)
			{
				data_product_settings lhs = new data_product_settings();
				lhs.product_settings_id = (int)aValues[0];
				lhs.setting_id = (int)aValues[1];
				lhs.source_id = (int)aValues[2];
				lhs.source_trust_id = (aValues[3] != System.DBNull.Value) ? new Nullable<int>((int)aValues[3]) : default(Nullable<int>);
				lhs.column_mapping_id = (aValues[4] != System.DBNull.Value) ? new Nullable<int>((int)aValues[4]) : default(Nullable<int>);
				lhs.description = (aValues[5] == System.DBNull.Value) ? null : (string)aValues[5];
        
				return lhs;
			}

			/// <summary>
			/// Declares the parameters in the same 0–5 column order as ObjectFactory. Size 0 is
			/// given for integers, and description is sized to 4000 characters.
			/// </summary>
			protected static void BindParams(Transaction aTran)
			{
				BindParam(aTran, "@product_settings_id", DbType.Int32, 0);
				BindParam(aTran, "@setting_id", DbType.Int32, 0);
				BindParam(aTran, "@source_id", DbType.Int32, 0);
				BindParam(aTran, "@source_trust_id", DbType.Int32, 0);
				BindParam(aTran, "@column_mapping_id", DbType.Int32, 0);
				BindParam(aTran, "@description", DbType.String, 4000);
			}

			/// <summary>
			/// Writes the properties at the same indexes ObjectFactory reads them from, so adding a
			/// column means adding it at a matching position in ObjectFactory, BindParams, Marshal
			/// and Unmarshal.
			/// </summary>
			protected override void Marshal(Transaction aTran)
			{

				Marshal(aTran, 0, product_settings_id);
				Marshal(aTran, 1, setting_id);
				Marshal(aTran, 2, source_id);
				Marshal(aTran, 3, source_trust_id);
				Marshal(aTran, 4, column_mapping_id);
				Marshal(aTran, 5, description);
			}
			protected override void Unmarshal(Transaction aTran)
			{

				// Reads back into the backing fields by reference, which bypasses the property
				// setters and therefore the SetProp calls.
				Unmarshal(aTran, ref m_product_settings_id, 0);
				Unmarshal(aTran, ref m_setting_id, 1);
				Unmarshal(aTran, ref m_source_id, 2);
				Unmarshal(aTran, ref m_source_trust_id, 3);
				Unmarshal(aTran, ref m_column_mapping_id, 4);
				Unmarshal(aTran, ref m_description, 5);
			}

			public static data_product_settings[] RetrieveAll(Transaction aTran)
      {
        // A fresh command is created from the provider factory before the script text is set,
        // replacing any command the transaction held.
        aTran.Cmd = aTran.ProviderFactory.CreateCommand();
        aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
        aTran.Cmd.CommandType = CommandType.Text;
        return ExecuteAndConstructArray(aTran);
      }
			#endregion
			#region optimized finds by indexed columns
			/// <summary>
			/// Matches rows on both source_trust_id and source_id. Only source_trust_id is checked
			/// for null; source_id is used as it stands, so an unset one searches for 0. Example:
			/// source_trust_id 3 and source_id 7 return the rows having both values.
			/// </summary>
			public data_product_settings[] FindByTrustSourceID(Transaction tr)
			{
				if (source_trust_id==null)
				{
					throw new ArgumentException("Please fill in the source_id and source_trust_id fields");
				}
				ClauseBuilder cb = new ClauseBuilder(this);
				return LookupWhere(tr, ClauseOperator.AND(cb.MakeClause("source_trust_id","=",(int)source_trust_id), cb.MakeClause("source_id","=",source_id)));
			}
			/// <summary>
			/// Same pattern as the trust lookup, but keyed on column_mapping_id and source_id; only
			/// column_mapping_id is required to be non-null.
			/// </summary>
			public data_product_settings[] FindByTrustColumnMappingID(Transaction tr)
			{
				if (column_mapping_id==null)
				{
					throw new ArgumentException("Please fill in the source_id and column_mapping_id fields");
				}
				ClauseBuilder cb = new ClauseBuilder(this);
				return LookupWhere(tr, ClauseOperator.AND(cb.MakeClause("column_mapping_id","=",(int)column_mapping_id), cb.MakeClause("source_id","=",source_id)));
			}

			/// <summary>
			/// No precondition is checked here, so unset ids search for 0. CreateDataSourceSetting
			/// and FindBySourceIDSettingName call this after filling both ids.
			/// </summary>
			public data_product_settings[] FindBySettingSourceID(Transaction tr)
			{
				ClauseBuilder cb = new ClauseBuilder(this);
				return LookupWhere(tr, ClauseOperator.AND(cb.MakeClause("setting_id","=",setting_id), cb.MakeClause("source_id","=",source_id)));
			}
			public data_product_settings[] FindBySourceID(Transaction tr)
			{
				ClauseBuilder cb = new ClauseBuilder(this);
				return LookupWhere(tr, cb.MakeClause("source_id","=",source_id));
			}

			/// <summary>
			/// Resolves the setting name to a prod_setting row first, then searches by setting and
			/// source.
			/// </summary>
			public data_product_settings[] FindBySourceIDSettingName(Transaction tr, int asource_id, string setting)
			{
				prod_setting ps = new prod_setting();
				ClauseBuilder cb = new ClauseBuilder(ps);
				prod_setting[] list = ps.LookupWhere(tr, cb.MakeClause("setting","=",setting));
				// When several prod_setting rows share the name, only the first one's id is used.
				if ( list.Length > 0)
				{
					// This writes the ids onto the current instance, so the caller's object keeps
					// asource_id and the resolved setting_id after the call.
					this.source_id = asource_id;
					this.setting_id = list[0].setting_id;
					return this.FindBySettingSourceID(tr);
				}
				else
				{
					// An unknown setting name gives an empty array, not null and not an exception.
					return new data_product_settings[0];
				}
			}
			#endregion

			#region customer methods

			/// <summary>
			/// Sets the value of a named setting for one source, creating whichever rows are
			/// missing. The setting name is looked up first and inserted when absent. Then a row
			/// for this source and setting is searched for: the first match gets the new value and
			/// is updated, otherwise a new row is created. The current instance is not used; the
			/// returned object is either the updated row or the new one.
			/// </summary>
			public data_product_settings CreateDataSourceSetting(Transaction tr, int asource_id, string setting, string value)
			{
				prod_setting ps = new prod_setting();
				ClauseBuilder cb = new ClauseBuilder(ps);
				prod_setting[] list = ps.LookupWhere(tr, cb.MakeClause("setting","=",setting));

				// No prod_setting carries this name yet, so one is created from the same instance
				// that was used for the lookup.
				if ( list.Length <= 0)
				{
					ps.setting = setting;
					ps.Create(tr);
				}
				else
				{
					ps = list[0];
				}

				data_product_settings dps = new data_product_settings();

				dps.source_id = asource_id;
				dps.setting_id = ps.setting_id;
				dps.description = value;

				data_product_settings[] dps_list = dps.FindBySettingSourceID(tr);
				// If duplicates exist for the same source and setting, only the first returned row
				// is updated.
				if (dps_list.Length > 0)
				{
					dps_list[0].source_id = asource_id;
					dps_list[0].setting_id = ps.setting_id;
					dps_list[0].description = value;
					dps_list[0].Update(tr);
					return dps_list[0];
				}
				else
				{
					dps.Create(tr);
					return dps;
				}
			}

			#endregion
		}
		/// <summary>
		/// Holds one integer row value under its own key, with the same persistence members as the
		/// other classes but no find methods.
		/// </summary>
		[Serializable]
		public class data_row : Entity<data_row>
		{

			static data_row()
			{
				Namespace = SqlScripts.BriveTorNamespace;
				CreateSQL = 0x5F0101;
				RetrieveSQL = 0x5F0201;
				RetrieveAllSQL = 0x5F0301;
				RetrieveByValAndSQL = 0x5F0302;
				RetrieveByValOrSQL = 0x5F0303;
				UpdateSQL = 0x5F0401;
				DeleteSQL = 0x5F0501;
			}

			public override int key_id
			{
				get { return row_id; }
				set { row_id = value; }
			}
			#region public properties
			private int m_row_id;
			[SqlField]
			public int row_id { get { return m_row_id; } set { m_row_id = value; SetProp("row_id"); } }

			private int m_row;
			[SqlField]
			public int row { get { return m_row; } set { m_row = value; SetProp("row"); } }

			#endregion

			public data_row() : base() {}

			#region native methods
			
			/// <summary>
			/// Same checksum query as the other Hash methods, run against data_row; an empty table
			/// gives the string "null".
			/// </summary>
			public static string Hash(Transaction aTran)
			{
				aTran.CreateCommand();
				string cmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_row] WITH (nolock)";
				aTran.Cmd.CommandText = cmd;
				aTran.Cmd.CommandType = CommandType.Text;
				object result = aTran.Cmd.ExecuteScalar();
				if (System.DBNull.Value == result)
				{
					return "null";
				}
        
				return (string) result;
			}

			/// <summary>
			/// Position 0 is row_id and position 1 is row; both are cast to int without a DBNull
			/// check.
			/// </summary>
			protected static data_row ObjectFactory(object[] aValues)
			{
				data_row lhs = new data_row();
				lhs.row_id = (int)aValues[0];
				lhs.row = (int)aValues[1];
        
				return lhs;
			}

			protected static void BindParams(Transaction aTran)
			{
				BindParam(aTran, "@row_id", DbType.Int32, 0);
				BindParam(aTran, "@row", DbType.Int32, 0);
			}

			/// <summary>
			/// Uses the same 0–1 order as ObjectFactory and BindParams.
			/// </summary>
			protected override void Marshal(Transaction aTran)
			{

				Marshal(aTran, 0, row_id);
				Marshal(aTran, 1, row);
			}
			protected override void Unmarshal(Transaction aTran)
			{

				Unmarshal(aTran, ref m_row_id, 0);
				Unmarshal(aTran, ref m_row, 1);
			}

			public static data_row[] RetrieveAll(Transaction aTran)
      {
        aTran.Cmd = aTran.ProviderFactory.CreateCommand();
        aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
        aTran.Cmd.CommandType = CommandType.Text;
        return ExecuteAndConstructArray(aTran);
      }
			#endregion
		}
		/// <summary>
		/// Describes a data source by name, source and publisher, with a type, a trust id and a
		/// date.
		/// </summary>
		[Serializable]
		public class data_source : Entity<data_source>
		{

			static data_source()
			{
				Namespace = SqlScripts.BriveTorNamespace;
				CreateSQL = 0x600101;
				RetrieveSQL = 0x600201;
				RetrieveAllSQL = 0x600301;
				RetrieveByValAndSQL = 0x600302;
				RetrieveByValOrSQL = 0x600303;
				UpdateSQL = 0x600401;
				DeleteSQL = 0x600501;
			}

			/// <summary>
			/// The key is source_id, which is the same column data_product_settings stores in its
			/// source_id field.
			/// </summary>
			public override int key_id
			{
				get { return source_id; }
				set { source_id = value; }
			}
			#region public properties
			private int m_source_id;
			[SqlField]
			public int source_id { get { return m_source_id; } set { m_source_id = value; SetProp("source_id"); } }

			private int m_source_type_id;
			[SqlField]
			public int source_type_id { get { return m_source_type_id; } set { m_source_type_id = value; SetProp("source_type_id"); } }

			private string m_name;
			[SqlField]
			public string name { get { return m_name; } set { m_name = value; SetProp("name"); } }

			private string m_source;
			[SqlField]
			public string source { get { return m_source; } set { m_source = value; SetProp("source"); } }

			private string m_publisher;
			[SqlField]
			public string publisher { get { return m_publisher; } set { m_publisher = value; SetProp("publisher"); } }

			private int m_source_trust_id;
			[SqlField]
			public int source_trust_id { get { return m_source_trust_id; } set { m_source_trust_id = value; SetProp("source_trust_id"); } }

			/// <summary>
			/// A new instance starts with the current UTC time; ObjectFactory and Unmarshal replace
			/// it with the stored value.
			/// </summary>
			private DateTime m_source_date = DateTime.Now.ToUniversalTime();
			[SqlField]
			public DateTime source_date { get { return m_source_date; } set { m_source_date = value; SetProp("source_date"); } }

			#endregion

			public data_source() : base() {}

			#region native methods
			
			/// <summary>
			/// Checksum of every data_source row as text, or "null" when the table is empty.
			/// </summary>
			public static string Hash(Transaction aTran)
			{
				aTran.CreateCommand();
				string cmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_source] WITH (nolock)";
				aTran.Cmd.CommandText = cmd;
				aTran.Cmd.CommandType = CommandType.Text;
				object result = aTran.Cmd.ExecuteScalar();
				if (System.DBNull.Value == result)
				{
					return "null";
				}
        
				return (string) result;
			}

			/// <summary>
			/// The string columns at 2, 3 and 4 map DBNull to null. Positions 0, 1, 5 and 6 are
			/// cast directly and need non-null values.
			/// </summary>
			protected static data_source ObjectFactory(object[] aValues)
			{
				data_source lhs = new data_source();
				lhs.source_id = (int)aValues[0];
				lhs.source_type_id = (int)aValues[1];
				lhs.name = (aValues[2] == System.DBNull.Value) ? null : (string)aValues[2];
				lhs.source = (aValues[3] == System.DBNull.Value) ? null : (string)aValues[3];
				lhs.publisher = (aValues[4] == System.DBNull.Value) ? null : (string)aValues[4];
				lhs.source_trust_id = (int)aValues[5];
				lhs.source_date = (DateTime)aValues[6];
        
				return lhs;
			}

			/// <summary>
			/// The three string parameters are sized to 200 characters; the order matches
			/// ObjectFactory's 0–6 positions.
			/// </summary>
			protected static void BindParams(Transaction aTran)
			{
				BindParam(aTran, "@source_id", DbType.Int32, 0);
				BindParam(aTran, "@source_type_id", DbType.Int32, 0);
				BindParam(aTran, "@name", DbType.String, 200);
				BindParam(aTran, "@source", DbType.String, 200);
				BindParam(aTran, "@publisher", DbType.String, 200);
				BindParam(aTran, "@source_trust_id", DbType.Int32, 0);
				BindParam(aTran, "@source_date", DbType.DateTime, 0);
			}

			protected override void Marshal(Transaction aTran)
			{

				Marshal(aTran, 0, source_id);
				Marshal(aTran, 1, source_type_id);
				Marshal(aTran, 2, name);
				Marshal(aTran, 3, source);
				Marshal(aTran, 4, publisher);
				Marshal(aTran, 5, source_trust_id);
				Marshal(aTran, 6, source_date);
			}
			protected override void Unmarshal(Transaction aTran)
			{

				Unmarshal(aTran, ref m_source_id, 0);
				Unmarshal(aTran, ref m_source_type_id, 1);
				Unmarshal(aTran, ref m_name, 2);
				Unmarshal(aTran, ref m_source, 3);
				Unmarshal(aTran, ref m_publisher, 4);
				Unmarshal(aTran, ref m_source_trust_id, 5);
				Unmarshal(aTran, ref m_source_date, 6);
			}

			public static data_source[] RetrieveAll(Transaction aTran)
      {
        aTran.Cmd = aTran.ProviderFactory.CreateCommand();
        aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
        aTran.Cmd.CommandType = CommandType.Text;
        return ExecuteAndConstructArray(aTran);
      }
			#endregion
			#region optimized finds by indexed columns
			/// <summary>
			/// All three text fields must be non-null before the AND of three equality clauses is
			/// built; an empty string passes this check.
			/// </summary>
			public data_source[] FindByNamePublisherSource(Transaction tr)
			{
				if (name==null || publisher==null || source==null)
				{
					throw new ArgumentException("Please fill in the name, source and publisher fields");
				}
				ClauseBuilder cb = new ClauseBuilder(this);
				return LookupWhere(tr, ClauseOperator.AND(cb.MakeClause("name","=",name), cb.MakeClause("publisher","=",publisher), cb.MakeClause("source","=",source)));
			}
			/// <summary>
			/// A zero source_id is treated as unset and rejected, so 0 can never be searched for
			/// here.
			/// </summary>
			public data_source[] FindBySourceID(Transaction tr)
			{
				if (source_id==0)
				{
					throw new ArgumentException("Please fill in the source_id");
				}
				ClauseBuilder cb = new ClauseBuilder(this);
				return LookupWhere(tr, cb.MakeClause("source_id","=",source_id));
			}
			/// <summary>
			/// Unlike the other finds, this goes through LookupAll and passes "*" as the compared
			/// value.
			/// </summary>
			public data_source[] FindAll(Transaction tr)
			{
				ClauseBuilder cb = new ClauseBuilder(this);
				return LookupAll(tr, cb.MakeClause("source_id","=","*"));
			}
			#endregion
		}
	}
}
