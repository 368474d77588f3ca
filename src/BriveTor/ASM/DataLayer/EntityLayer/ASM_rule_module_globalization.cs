/*
 * Maps rows of the asm_rule_module_globalization table to entity objects and back. Rows are read
 * into an entity through ObjectFactory or Unmarshal, and written out through Marshal, all by the
 * same column order. CreateModule and UpdateModule build an entity from loose values, or from a
 * DataRow plus new values, and then create or update the row. Hash returns one checksum string for
 * the whole table.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using BriveTor.ASM.DataLayer.BaseLayer;

	/// <summary>
	/// Entity class for table [dbo].[asm_rule_module_globalization]
	/// </summary>
	[System.Serializable]
	public class asm_rule_module_globalization : Entity<asm_rule_module_globalization>
	{
		/// <summary>
		/// Registers the namespace and script ids for this entity; RetrieveAll fetches its script
		/// text by RetrieveAllSQL.
		/// </summary>
		static asm_rule_module_globalization()
		{
			// Set the schema and sql scripts
			Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 24051969;
			RetrieveSQL = 24052225;
			RetrieveAllSQL = 24052481;
			RetrieveByValAndSQL = 24052482;
			RetrieveByValOrSQL = 24052483;
			UpdateSQL = 24052737;
			DeleteSQL = 24052993;
		}

		#region private member variables 
		private int m_rule_module_globalization_id;
		private int m_rule_module_id;
		private int m_locale;
		private string m_description;
		private string m_name;
		private string m_product;
		#endregion


		/// <summary>
		/// Default constructor. 
		/// </summary>
		public asm_rule_module_globalization() : base() {}

		/// <summary>
		/// The generic base works with the key through key_id, which reads and writes
		/// rule_module_globalization_id.
		/// </summary>
		public override int key_id
		{
			get {return rule_module_globalization_id;}
			set	{rule_module_globalization_id = value;}
		}

		#region public properties 
		[SqlField()]
		public int rule_module_globalization_id
		{
			get 
			{
				return m_rule_module_globalization_id;
			}
			set
			{
				m_rule_module_globalization_id = value;
				// Every setter stores the field first and then reports the property name to
				// SetProp.
				base.SetProp("rule_module_globalization_id");
			}
		}

		[SqlField()]
		public int rule_module_id
		{
			get 
			{
				return m_rule_module_id;
			}
			set
			{
				m_rule_module_id = value;
				base.SetProp("rule_module_id");
			}
		}

		[SqlField()]
		public int locale
		{
			get 
			{
				return m_locale;
			}
			set
			{
				m_locale = value;
				base.SetProp("locale");
			}
		}

		[SqlField()]
		public string description
		{
			get 
			{
				return m_description;
			}
			set
			{
				m_description = value;
				base.SetProp("description");
			}
		}

		[SqlField()]
		public string name
		{
			get 
			{
				return m_name;
			}
			set
			{
				m_name = value;
				base.SetProp("name");
			}
		}

		[SqlField()]
		public string product
		{
			get 
			{
				return m_product;
			}
			set
			{
				m_product = value;
				base.SetProp("product");
			}
		}

		#endregion

		// Retrieve the SqlCommand for the Hash all rows function
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// AVG of each row's BINARY_CHECKSUM gives one value for the whole table. NOLOCK lets
			// the read run without waiting on locks held by other sessions.
			string script = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_rule_module_globalization] WITH (nolock)";
			aTran.Cmd.CommandText = script;
			aTran.Cmd.CommandType = CommandType.Text;

			object result = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields NULL, which arrives as DBNull, so an empty table
			// returns the text "null".
			if (System.DBNull.Value == result)
			{
				return "null";
			}
			else
			{
				return (string)result;
			}
		}

		#region private Methods 
		/// <summary>
		/// Returns new entity of type asm_rule_module_globalization. 
		/// </summary>
		/// <param name="aValues">Array of values to be loaded into entity</param>
		/// <returns>Entity of type asm_rule_module_globalization</returns>
		protected static asm_rule_module_globalization ObjectFactory(object[] aValues)
		{
			// Indexes 0 to 5 follow the same column order as BindParams, Marshal and Unmarshal.
			// The three int columns are cast directly, so a DBNull in any of them throws. A DBNull
			// string column becomes null.
			return new asm_rule_module_globalization
			{
				rule_module_globalization_id = (int)aValues[0],
				rule_module_id = (int)aValues[1],
				locale = (int)aValues[2],
				description = (aValues[3]==DBNull.Value) ? (String)null : (String)aValues[3],
				name = (aValues[4]==DBNull.Value) ? (String)null : (String)aValues[4],
				product = (aValues[5]==DBNull.Value) ? (String)null : (String)aValues[5]
			};
		}

		/// <summary>
		/// Create the parameters for the storedProcedure Wrappers for this class
		/// </summary>
		/// <param name="aTran">Component Broker tran object</param>
		///
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@rule_module_globalization_id", DbType.Int32, 0 );
			BindParam(aTran, "@rule_module_id", DbType.Int32, 0 );
			BindParam(aTran, "@locale", DbType.Int32, 0 );
			// 2147483647 is int.MaxValue, so description is bound without a practical length
			// limit, while name allows 2000 characters and product 128.
			BindParam(aTran, "@description", DbType.String, 2147483647 );
			BindParam(aTran, "@name", DbType.String, 2000 );
			BindParam(aTran, "@product", DbType.String, 128 );
		}			// Marshall the entity to the command object for Create/Update operations
		///
		/// <param name="aTran">Component Broker tran object</param>
		protected override void Marshal(Transaction aTran)
		{
			// The ordinals must match the order of the parameters added in BindParams.
			base.Marshal(aTran, 0, this.rule_module_globalization_id);
			base.Marshal(aTran, 1, this.rule_module_id);
			base.Marshal(aTran, 2, this.locale);
			base.Marshal(aTran, 3, this.description);
			base.Marshal(aTran, 4, this.name);
			base.Marshal(aTran, 5, this.product);
		}

		
		/// <summary>
		/// UnMarshall the data reader into the entity
		/// This method is required because the SqlHelper cannot access private or protected data to restore it from the database.
		/// </summary>
		/// <param name="aTran">Component Broker tran object</param>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref this.m_rule_module_globalization_id, 0);
			base.Unmarshal(aTran, ref this.m_rule_module_id, 1);
			base.Unmarshal(aTran, ref this.m_locale, 2);
			base.Unmarshal(aTran, ref this.m_description, 3);
			base.Unmarshal(aTran, ref this.m_name, 4);
			base.Unmarshal(aTran, ref this.m_product, 5);
		}



		/// methods [begin] -- the below represents SQL Helper wrappers for stored procedures
		public static asm_rule_module_globalization[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand ();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran) ;
		}

		#endregion

		#region extended methods

		public static int CreateModule ( Transaction tran, int ruleModuleID, int LCID, string desc, string name )
		{
			// product is never set here, so it stays null on the new row.
			asm_rule_module_globalization locale = new asm_rule_module_globalization ();
			locale.rule_module_id = ruleModuleID;
			locale.locale = LCID;
			locale.description = desc;
			locale.name = name;
			locale.Create( tran );
			// Returns the key that the entity holds after Create.
			return locale.rule_module_globalization_id;
		}

		public static int UpdateModule ( Transaction tran, System.Data.DataRow row, int ruleModuleID, int LCID, string desc, string name )
		{
			bool updateRow = false;
			asm_rule_module_globalization locale = new asm_rule_module_globalization();
			locale.rule_module_globalization_id = (int)row["rule_module_globalization_id"];
			// product is copied from the row so the update writes back its current value instead
			// of null.
			locale.product = (row["product"] == System.DBNull.Value) ? (String)null : (String)row["product"];
			locale.rule_module_id = ruleModuleID;
			locale.locale = LCID;
			// Only description and name are compared with the row. A change to ruleModuleID or
			// LCID alone leaves updateRow false, so Update is skipped.
			locale.description = UpdateStringValue(row, "description", desc, ref updateRow );
			locale.name = UpdateStringValue(row, "name", name, ref updateRow );
			if (updateRow)
			{
				locale.Update(tran);
			}
			// The key is always the one read from the row, whether or not Update ran.
			return locale.rule_module_globalization_id;
		}
		#endregion

		#region Helpers
		private static string UpdateStringValue(DataRow row, string name, string newValue, ref bool updateRow)
		{
			// DBNull counts as "". A stored DBNull with a new "" is equal and sets no flag. A
			// stored DBNull with a new null compares "" with null, which differs, so updateRow is
			// set.
			string val = (row[name] == System.DBNull.Value) ? "" : (string)row[name];
			if (val != newValue)
			{
				// The flag is only ever set to true, never cleared, so after two calls it is true
				// if either value differed.
				updateRow = true;
			}
			// Always returns newValue unchanged. The row's value is used only for the comparison.
			return newValue;
		}
		#endregion
	} // end of entity class
} // end of namespace BriveTor.ASM.DataLayer.EntityLayer
