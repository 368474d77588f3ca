namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using BriveTor.ASM.DataLayer.BaseLayer;

	/// <summary>
	/// Entity class for table [dbo].[asm_rule_os_family]
	/// </summary>
	[System.Serializable]
	public class asm_rule_os_family : Entity<asm_rule_os_family>
	{
		/// <summary>
		/// Script ids select this table's SQL from SqlScripts under Namespace.
		/// </summary>
		static asm_rule_os_family()
		{
			// Set the schema and sql scripts
			Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 6816001;
			RetrieveSQL = 6816257;
			RetrieveAllSQL = 6816513;
			RetrieveByValAndSQL = 6816514;
			RetrieveByValOrSQL = 6816515;
			UpdateSQL = 6816769;
			DeleteSQL = 6817025;
		}

		#region private member variables 
		private int m_rule_os_family_id;
		private int m_rule_id;
		private int m_family_id;
		private bool m_pre_os;
		#endregion


		/// <summary>
		/// Default constructor. 
		/// </summary>
		public asm_rule_os_family() : base() {}

		public override int key_id
		{
			get {return rule_os_family_id;}
			set	{rule_os_family_id = value;}
		}

		#region public properties 
		[SqlField()]
		public int rule_os_family_id
		{
			get 
			{
				return m_rule_os_family_id;
			}
			set
			{
				m_rule_os_family_id = value;
				base.SetProp("rule_os_family_id");
			}
		}

		[SqlField()]
		public int rule_id
		{
			get 
			{
				return m_rule_id;
			}
			set
			{
				m_rule_id = value;
				base.SetProp("rule_id");
			}
		}

		[SqlField()]
		public int family_id
		{
			get 
			{
				return m_family_id;
			}
			set
			{
				m_family_id = value;
				base.SetProp("family_id");
			}
		}

		[SqlField()]
		public bool pre_os
		{
			get 
			{
				return m_pre_os;
			}
			set
			{
				m_pre_os = value;
				base.SetProp("pre_os");
			}
		}

		#endregion

		// Retrieve the SqlCommand for the Hash all rows function
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// BIGINT widening avoids overflow when scaling by 65536, and the average does not
			// depend on row order.
			string script = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_rule_os_family] WITH (nolock)";
			aTran.Cmd.CommandText = script;
			aTran.Cmd.CommandType = CommandType.Text;

			object result = aTran.Cmd.ExecuteScalar();
			// An empty table makes AVG return NULL, which is reported as "null".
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
		/// Returns new entity of type asm_rule_os_family. 
		/// </summary>
		/// <param name="aValues">Array of values to be loaded into entity</param>
		/// <returns>Entity of type asm_rule_os_family</returns>
		protected static asm_rule_os_family ObjectFactory(object[] aValues)
		{
			// Positions 0 to 3 match the order in BindParams, Marshal and Unmarshal; pre_os must
			// arrive as a Boolean, and a DBNull value fails the casts.
			return new asm_rule_os_family
			{
				rule_os_family_id = (int)aValues[0],
				rule_id = (int)aValues[1],
				family_id = (int)aValues[2],
				pre_os = (System.Boolean)aValues[3]
			};
		}

		/// <summary>
		/// Create the parameters for the storedProcedure Wrappers for this class
		/// </summary>
		/// <param name="aTran">Component Broker tran object</param>
		///
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@rule_os_family_id", DbType.Int32, 0 );
			BindParam(aTran, "@rule_id", DbType.Int32, 0 );
			BindParam(aTran, "@family_id", DbType.Int32, 0 );
			BindParam(aTran, "@pre_os", DbType.Boolean, 0 );
		}			// Marshall the entity to the command object for Create/Update operations
		///
		/// <param name="aTran">Component Broker tran object</param>
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, this.rule_os_family_id);
			base.Marshal(aTran, 1, this.rule_id);
			base.Marshal(aTran, 2, this.family_id);
			base.Marshal(aTran, 3, this.pre_os);
		}

		
		/// <summary>
		/// UnMarshall the data reader into the entity
		/// This method is required because the SqlHelper cannot access private or protected data to restore it from the database.
		/// </summary>
		/// <param name="aTran">Component Broker tran object</param>
		protected override void Unmarshal(Transaction aTran)
		{
			// Fields are set by ref without the setters, so loading makes no SetProp calls.
			base.Unmarshal(aTran, ref this.m_rule_os_family_id, 0);
			base.Unmarshal(aTran, ref this.m_rule_id, 1);
			base.Unmarshal(aTran, ref this.m_family_id, 2);
			base.Unmarshal(aTran, ref this.m_pre_os, 3);
		}



		/// methods [begin] -- the below represents SQL Helper wrappers for stored procedures
		public static asm_rule_os_family[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand ();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran) ;
		}

		#endregion

		#region extended methods

		/// <summary>
		/// Resolves an OS family identifier to its family_id; exactly one snap_os_family row must
		/// match, otherwise an exception is thrown.
		/// </summary>
		private static int GetFamilyID ( Transaction tran, string osfamilyidentifier )
		{
			string SQLGetFamilyID = "select family_id from [dbo].[snap_os_family] where family_identifier = @family_identifier";

			System.Data.Common.DbDataAdapter sqlAdapter = tran.ProviderFactory.CreateDataAdapter ();
			sqlAdapter.SelectCommand = tran.CreateCommand();
			sqlAdapter.SelectCommand.CommandText = SQLGetFamilyID;
			System.Data.Common.DbParameter identifierParam = sqlAdapter.SelectCommand.CreateParameter();
			identifierParam.ParameterName = "@family_identifier";
			// The identifier goes in as a parameter, and a null argument is coerced before it
			// reaches Value.
			identifierParam.Value = osfamilyidentifier ?? string.Empty;
			sqlAdapter.SelectCommand.Parameters.Add(identifierParam);

			System.Data.DataTable familytable = new System.Data.DataTable ();
			sqlAdapter.Fill ( familytable );

			if ( familytable.Rows.Count == 0 )
			{
				throw new Exception ( "The GetFamilyID method was unable to find an entry for Family Identifier: " + osfamilyidentifier + ". The primary cause of this would be if the OS Family Identifier has been incorrectly specified in the Rule Module XML. The Rule Module XML must use valid OS Family Identifiers when specifying Rule OS Family dependencies. To find out the valid OS Families, please see the table snap_os_family." ); 
			}
			else if ( familytable.Rows.Count > 1 )
			{
				throw new Exception ( "The GetFamilyID method returned more than 1 record for Family Identifier: " + osfamilyidentifier + ". This means there has been duplication in the snap_os_family table which should never have occurred. Please investigate and correct this anomaly." );
			}
			else
			{
				int returnVal = 0;
				// The count check leaves exactly one row, and parsing its text accepts whatever
				// integer type the provider returns.
				foreach ( System.Data.DataRow row in familytable.Rows )
				{
					returnVal = int.Parse ( row["family_id"].ToString() );
				}
				
				return returnVal;
			}
		}

		/// <summary>
		/// The lookup runs before the record is built, so an unknown identifier throws and nothing
		/// is inserted; rule_os_family_id stays at its default of 0.
		/// </summary>
		public static void AddRuleOSFamily ( Transaction tran, int rule_id, string osfamilyidentifier, bool pre_os )
		{
			int family_id = GetFamilyID ( tran, osfamilyidentifier );
			asm_rule_os_family record = new asm_rule_os_family();
			record.family_id = family_id;
			record.rule_id = rule_id;
			record.pre_os = pre_os;
			record.Create ( tran );
		}

		public static void DeleteRuleOSRelationships(Transaction tran, int rule_id)
		{
			// rule_id is an int, so the concatenated text holds only digits; every OS family link
			// of the rule is removed, whatever its pre_os value.
			string sqlCMD = "DELETE FROM [dbo].[asm_rule_os_family] WHERE rule_id = " + rule_id.ToString();
			
			tran.Cmd = tran.ProviderFactory.CreateCommand ();
			tran.Cmd.CommandText = sqlCMD;
			tran.Cmd.CommandType = CommandType.Text;

			DbReliableExecutor.ExecuteNonQuery ( tran );
		}

		public static System.Data.DataTable GetModuleOSFamilies ( Transaction tran )
		{
			System.Data.Common.DbDataAdapter sqlAdapter = tran.ProviderFactory.CreateDataAdapter ();
			sqlAdapter.SelectCommand = tran.CreateCommand();
			// The query text is loaded by this exact resource name; renaming the resource breaks
			// the call at run time.
			sqlAdapter.SelectCommand.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.rulemodule_os_families.sql");
			System.Data.DataTable outputTable = new System.Data.DataTable ();
			sqlAdapter.Fill ( outputTable );

			return outputTable;
		}

		/// <summary>
		/// This method copies the OS Family requirements of an existing rule to a new rule.
		/// </summary>
		/// <param name="tran">Valid Transaction Object</param>
		/// <param name="existing_rule_id"></param>
		/// <param name="new_rule_id"></param>
		public static void CloneByRuleID ( Transaction tran, int existing_rule_id, int new_rule_id )
		{
			try
			{
				// rule_os_family_id is left out of the column list and falls to the table's
				// default; a source rule with no rows inserts nothing and raises no error.
				string SQLClone = "INSERT INTO [dbo].[asm_rule_os_family] (rule_id, family_id, pre_os) SELECT " + new_rule_id.ToString() + ", family_id, pre_os FROM [dbo].[asm_rule_os_family] WHERE rule_id = " + existing_rule_id.ToString();
				tran.CreateCommand();
				tran.Cmd.CommandText = SQLClone;
				tran.Cmd.CommandType = System.Data.CommandType.Text;
				tran.Cmd.ExecuteNonQuery ();
			}
			catch ( Exception e )
			{
				throw new Exception ( "Unable to Clone the Rule OS Family given old_rule_id: " + existing_rule_id.ToString() + ", new_rule_id: " + new_rule_id.ToString() + " because of the following exception: " + e.Message );
			}
		}

		/// <summary>
		/// This method returns a List of OS Families that have been requested as applicability requirements for a particular rule
		/// </summary>
		/// <param name="tran">Valid Transaction Object</param>
		/// <param name="rule_id">The rule ID for whom OS Requirements are to be obtained</param>
		/// <param name="getdeltafamily">getdeltafamily is an indicator whether to obtain the Delta OS Applicability or the main OS Applicability.</param>
		/// <returns>A List of OS Family types (e.g. Windows 2003, RedHat Linux 5, WinXP SP2), ignoring case.</returns>
		public static System.Collections.Generic.List<string> GetRuleOSFamilies ( Transaction tran, int rule_id, bool getdeltafamily )
		{
			try
			{
				// Delta applicability is stored as pre_os = 1, main applicability as pre_os = 0.
				string pre_os_sql = getdeltafamily ? "1" : "0";

				string sql = "   \r\n" +
"                    SELECT snap_os_family.family_name FROM [dbo].[asm_rule_os_family]\r\n" +
"\t                INNER JOIN [dbo].[snap_os_family] ON asm_rule_os_family.family_id = snap_os_family.family_id\r\n" +
"\t                WHERE rule_id = " + rule_id.ToString ( ) + " AND pre_os = " + pre_os_sql;

				System.Data.Common.DbDataAdapter sqlAdapter = tran.ProviderFactory.CreateDataAdapter ();
				sqlAdapter.SelectCommand = tran.CreateCommand ();
				sqlAdapter.SelectCommand.CommandText = sql;
				System.Data.DataTable outtable = new System.Data.DataTable ();
				sqlAdapter.Fill ( outtable );

				// Names are deduplicated case-insensitively, keeping the first spelling seen, so
				// "Win2003" and "WIN2003" yield one entry; a NULL name comes back as null. Without
				// ORDER BY the list follows whatever order the query returns.
				return outtable.AsEnumerable().Select(r => r.Field<string>("family_name")).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
			}
			catch ( Exception e )
			{
				// Only the inner message is kept, together with the rule id and delta flag.
				throw new Exception ( "Unable to Get the Rule OS Family for rule_id: " + rule_id.ToString() + ", Delta Family: " + getdeltafamily.ToString() + " because of the exception: " + e.Message );
			}
		}



		/// <summary>
		/// This method returns a List of OS Family Identifiers that have been requested as applicability requirements for a particular rule
		/// </summary>
		/// <param name="tran">Valid Transaction Object</param>
		/// <param name="rule_id">The rule ID for whom OS Requirements are to be obtained</param>
		/// <param name="getdeltafamily">getdeltafamily is an indicator whether to obtain the Delta OS Applicability or the main OS Applicability.</param>
		/// <returns>A List of OS Family Identifiers (e.g. wnt51, rh5, wnt51sp2), ignoring case.</returns>
		public static System.Collections.Generic.List<string> GetRuleOSFamilyIdentifiers ( Transaction tran, int rule_id, bool getdeltafamily )
		{
			try
			{
				string pre_os_sql = getdeltafamily ? "1" : "0";

				string sql = "   \r\n" +
"                    SELECT snap_os_family.family_identifier FROM [dbo].[asm_rule_os_family]\r\n" +
"\t                INNER JOIN [dbo].[snap_os_family] ON asm_rule_os_family.family_id = snap_os_family.family_id\r\n" +
"\t                WHERE rule_id = " + rule_id.ToString ( ) + " AND pre_os = " + pre_os_sql;

				System.Data.Common.DbDataAdapter sqlAdapter = tran.ProviderFactory.CreateDataAdapter ();
				sqlAdapter.SelectCommand = tran.CreateCommand ();
				sqlAdapter.SelectCommand.CommandText = sql;
				System.Data.DataTable outtable = new System.Data.DataTable ();
				sqlAdapter.Fill ( outtable );

				// Same deduplication as GetRuleOSFamilies: "rh5" and "RH5" collapse to the first
				// spelling seen.
				return outtable.AsEnumerable().Select(r => r.Field<string>("family_identifier")).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
			}
			catch ( Exception e )
			{
				throw new Exception ( "Unable to Get the Rule OS Family for rule_id: " + rule_id.ToString() + ", Delta Family: " + getdeltafamily.ToString() + " because of the exception: " + e.Message );
			}
		}
		#endregion
	} // end of entity class
} // end of namespace BriveTor.ASM.DataLayer.EntityLayer
