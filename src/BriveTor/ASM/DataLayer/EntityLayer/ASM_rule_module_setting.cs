namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using BriveTor.ASM.DataLayer.BaseLayer;

	/// <summary>
	/// Entity class for table [dbo].[asm_rule_module_setting]
	/// </summary>
	[System.Serializable]
	public class asm_rule_module_setting : Entity<asm_rule_module_setting>
	{
		/// <summary>
		/// These ids select scripts from SqlScripts under Namespace, as RetrieveAll does with
		/// RetrieveAllSQL.
		/// </summary>
		static asm_rule_module_setting()
		{
			// Set the schema and sql scripts
			Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 4980993;
			RetrieveSQL = 4981249;
			RetrieveAllSQL = 4981505;
			RetrieveByValAndSQL = 4981506;
			RetrieveByValOrSQL = 4981507;
			UpdateSQL = 4981761;
			DeleteSQL = 4982017;
		}

		#region private member variables 
		private int m_rule_module_setting_id;
		private int m_rule_module_id;
		private int m_setting_id;
		private string m_value;
		#endregion


		/// <summary>
		/// Default constructor. 
		/// </summary>
		public asm_rule_module_setting() : base() {}

		public override int key_id
		{
			get {return rule_module_setting_id;}
			set	{rule_module_setting_id = value;}
		}

		#region public properties 
		[SqlField()]
		public int rule_module_setting_id
		{
			get 
			{
				return m_rule_module_setting_id;
			}
			set
			{
				m_rule_module_setting_id = value;
				base.SetProp("rule_module_setting_id");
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
		public int setting_id
		{
			get 
			{
				return m_setting_id;
			}
			set
			{
				m_setting_id = value;
				base.SetProp("setting_id");
			}
		}

		[SqlField()]
		public string value
		{
			get 
			{
				return m_value;
			}
			set
			{
				m_value = value;
				base.SetProp("value");
			}
		}

		#endregion

		// Retrieve the SqlCommand for the Hash all rows function
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// Each row's checksum is widened to BIGINT before scaling by 0x10000 (65536), so a
			// checksum of 3 contributes 196608 without int overflow, and averaging makes the
			// result independent of row order.
			string script = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_rule_module_setting] WITH (nolock)";
			aTran.Cmd.CommandText = script;
			aTran.Cmd.CommandType = CommandType.Text;

			object result = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields NULL, which is reported as the literal string "null".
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
		/// Returns new entity of type asm_rule_module_setting. 
		/// </summary>
		/// <param name="aValues">Array of values to be loaded into entity</param>
		/// <returns>Entity of type asm_rule_module_setting</returns>
		protected static asm_rule_module_setting ObjectFactory(object[] aValues)
		{
			// Positions 0 to 3 follow the column order also used by BindParams, Marshal and
			// Unmarshal; a DBNull in an int column fails its cast.
			return new asm_rule_module_setting
			{
				rule_module_setting_id = (int)aValues[0],
				rule_module_id = (int)aValues[1],
				setting_id = (int)aValues[2],
				value = (String)aValues[3]
			};
		}

		/// <summary>
		/// Create the parameters for the storedProcedure Wrappers for this class
		/// </summary>
		/// <param name="aTran">Component Broker tran object</param>
		///
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@rule_module_setting_id", DbType.Int32, 0 );
			BindParam(aTran, "@rule_module_id", DbType.Int32, 0 );
			BindParam(aTran, "@setting_id", DbType.Int32, 0 );
			BindParam(aTran, "@value", DbType.String, 4000 );
		}			// Marshall the entity to the command object for Create/Update operations
		///
		/// <param name="aTran">Component Broker tran object</param>
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, this.rule_module_setting_id);
			base.Marshal(aTran, 1, this.rule_module_id);
			base.Marshal(aTran, 2, this.setting_id);
			base.Marshal(aTran, 3, this.value);
		}

		
		/// <summary>
		/// UnMarshall the data reader into the entity
		/// This method is required because the SqlHelper cannot access private or protected data to restore it from the database.
		/// </summary>
		/// <param name="aTran">Component Broker tran object</param>
		protected override void Unmarshal(Transaction aTran)
		{
			// Fields are written by ref, bypassing the property setters, so no SetProp call is
			// made while loading.
			base.Unmarshal(aTran, ref this.m_rule_module_setting_id, 0);
			base.Unmarshal(aTran, ref this.m_rule_module_id, 1);
			base.Unmarshal(aTran, ref this.m_setting_id, 2);
			base.Unmarshal(aTran, ref this.m_value, 3);
		}



		/// methods [begin] -- the below represents SQL Helper wrappers for stored procedures
		public static asm_rule_module_setting[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand ();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran) ;
		}

		#endregion

		#region extended methods

		/// <summary>
		/// This method returns all the settings associated with a rule module
		/// </summary>
		/// <param name="transaction">Valid Transaction. Must call CreateCommand() for this parameter before being valid</param>
		/// <param name="ruleModuleId">OSAR's rule module id</param>
		/// <returns>System.Data.DataTable</returns>
		public static System.Data.DataTable GetModuleSettings(Transaction transaction, int ruleModuleId)
		{
			// The common SQL ends with a line break, so the WHERE clause can be appended directly;
			// an int argument formats as plain digits.
			return QueryTable(transaction,
				string.Format(GetModuleSettingsCommonSql + "WHERE arms.rule_module_id = {0}", ruleModuleId));
		}

		/// <summary>
		/// This method returns all the settings associated with a rule module
		/// </summary>
		/// <param name="transaction">Valid Transaction. Must call CreateCommand() for this parameter before being valid</param>
		/// <param name="ruleModuleIdentifier">OSAR's rule module identifier</param>
		/// <returns>System.Data.DataTable</returns>
		public static System.Data.DataTable GetModuleSettings(Transaction transaction, string ruleModuleIdentifier)
		{
			// Quotes are doubled so the identifier stays one SQL literal, e.g. a'b becomes a''b; a
			// null identifier throws before any query runs.
			return QueryTable(transaction,
				string.Format(GetModuleSettingsCommonSql + "WHERE arm.identifier = '{0}'", ruleModuleIdentifier.Replace("'", "''")));
		}
		#endregion


		#region Scripts
		/// <summary>
		/// Inner joins drop settings whose module or prod_setting row is missing.
		/// </summary>
		const string GetModuleSettingsCommonSql = "\r\n" +
"SELECT arms.rule_module_id,\r\n" +
"       arm.identifier,\r\n" +
"       ps.setting_id,\r\n" +
"       ps.setting,\r\n" +
"       arms.value\r\n" +
"FROM [dbo].[asm_rule_module_setting] arms\r\n" +
"    INNER JOIN dbo.asm_rule_module arm ON arm.rule_module_id = arms.rule_module_id\r\n" +
"    INNER JOIN dbo.prod_setting ps ON ps.setting_id = arms.setting_id\r\n";
		#endregion

	} // end of entity class
} // end of namespace BriveTor.ASM.DataLayer.EntityLayer
