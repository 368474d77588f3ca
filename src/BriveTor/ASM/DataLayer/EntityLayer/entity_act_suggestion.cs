/*
 * Maps one act_suggestion row onto a serializable entity keyed by suggestion_id. The row ties a
 * sub-action to an optional rule module, rule group and rule. Those three links are nullable ints,
 * so ObjectFactory turns DBNull into null for them only. ObjectFactory, BindParams, Marshal and
 * Unmarshal share one six-column order from suggestion_id to is_system. Setters report changes to
 * SetProp. Hash and RetrieveAll run on the caller's Transaction.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Data.Common;

	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common;

	/// <summary>
	/// act_suggestion_DTO
	/// </summary>
	[Serializable]
		public partial class act_suggestion : Entity<act_suggestion>
	{
	  #region FIELDS
	  private int m_suggestion_id;
	private int m_sub_action_id;
	/// <summary>
	/// The three rule links start as null, so a new suggestion is tied to no module, group or rule
	/// until one is set.
	/// </summary>
	private System.Nullable<int> m_rule_module_id = default(System.Nullable<int>);
	private System.Nullable<int> m_rule_group_id = default(System.Nullable<int>);
	private System.Nullable<int> m_rule_id = default(System.Nullable<int>);
	private bool m_is_system;
		#endregion
		#region CONSTRUCTION
		 /// <summary>
		 /// These hex values are keys for looking up SQL scripts under Namespace, as RetrieveAll
		 /// does with RetrieveAllSQL.
		 /// </summary>
		 static act_suggestion()
		{
            Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x000a0101;
			RetrieveSQL = 0x000a0201;
			RetrieveAllSQL = 0x000a0301;
			RetrieveByValAndSQL = 0x000a0302;
			RetrieveByValOrSQL = 0x000a0303;
			UpdateSQL = 0x000a0401;
			DeleteSQL = 0x000a0501;
						
		}
		
		#endregion
		#region INSTANTIATORS
		/// <summary>
		/// Instantiate new instance of `act_suggestion' class.</summary>
		public act_suggestion()
		{
			
		}
		#endregion
		#region PROPERTIES
		/// <summary>
		/// Gets or sets the value of the object's primary key.
		/// </summary>
		public override int key_id
		{
			// Setting key_id goes through suggestion_id, so SetProp still records the change.
			get
			{
				return this.suggestion_id;
			}
			set
			{
				this.suggestion_id = value;
			}
		}

		[SqlField]
		public int suggestion_id
		{
		   get 
		   {
			   return m_suggestion_id;
		   }
		   set 
		   {
				m_suggestion_id = value;
				SetProp ( "suggestion_id" );
			}
		}
		
		[SqlField]
		public int sub_action_id
		{
		   get 
		   {
			   return m_sub_action_id;
		   }
		   set 
		   {
				m_sub_action_id = value;
				SetProp ( "sub_action_id" );
			}
		}

		[SqlField]
		public System.Nullable<int> rule_module_id
		{
		   get 
		   {
			   return m_rule_module_id;
		   }
		   set 
		   {
				m_rule_module_id = value;
				SetProp ( "rule_module_id" );
			}
		}

		[SqlField]
		public System.Nullable<int> rule_group_id
		{
		   get 
		   {
			   return m_rule_group_id;
		   }
		   set 
		   {
				m_rule_group_id = value;
				SetProp ( "rule_group_id" );
			}
		}

		[SqlField]
		public System.Nullable<int> rule_id
		{
		   get 
		   {
			   return m_rule_id;
		   }
		   set 
		   {
				m_rule_id = value;
				SetProp ( "rule_id" );
			}
		}
		
		[SqlField]
		public bool is_system
		{
		   get 
		   {
			   return m_is_system;
		   }
		   set 
		   {
				m_is_system = value;
				SetProp ( "is_system" );
			}
		}
		
		#endregion
		
		#region METHODS
		public static string Hash(Transaction aTran)
		{
		        aTran.CreateCommand();
				// BINARY_CHECKSUM per row is widened to BIGINT, multiplied by 65536, and averaged
				// with integer division. Checksums 1, 1 and 2 give 65536, 65536 and 131072, whose
				// sum 262144 divided by 3 is 87381 after truncation. NOLOCK means uncommitted rows
				// can be included.
				string hash_sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[act_suggestion] WITH (nolock)";
				aTran.Cmd.CommandText = hash_sql;
				aTran.Cmd.CommandType = CommandType.Text;
				object result = aTran.Cmd.ExecuteScalar();
				
				// An empty table averages to NULL and is returned as the text "null".
				if(result == System.DBNull.Value)
				   return "null";
				else
					return (string)result;
		}
		protected static act_suggestion ObjectFactory ( object[] aValues )
		{
			// suggestion_id, sub_action_id and is_system are cast directly and throw
			// InvalidCastException on DBNull. The three rule links map DBNull to a null
			// Nullable<int>.
			return new act_suggestion ()
			{
				suggestion_id = (int)aValues[0],
				sub_action_id = (int)aValues[1],
				rule_module_id = aValues[2] == System.DBNull.Value ? default(System.Nullable<int>) : (int)aValues[2],
				rule_group_id = aValues[3] == System.DBNull.Value ? default(System.Nullable<int>) : (int)aValues[3],
				rule_id = aValues[4] == System.DBNull.Value ? default(System.Nullable<int>) : (int)aValues[4],
				is_system = (bool)aValues[5],
			};
		}

		protected static void BindParams ( Transaction aTran )
		{
		 	// All integer parameters use Int32 with size 0, including the three nullable links;
		 	// is_system is bound as Boolean.
		 	BindParam( aTran, "@suggestion_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@sub_action_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@rule_module_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@rule_group_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@rule_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@is_system", System.Data.DbType.Boolean, 0);
		}

		protected override void Marshal ( Transaction aTran )
		{
    // The nullable links are passed as Nullable<int> at indices 2 to 4, matching their positions
    // in BindParams and ObjectFactory.
    Marshal(aTran, 0, this.suggestion_id  );
    Marshal(aTran, 1, this.sub_action_id  );
    Marshal(aTran, 2, this.rule_module_id  );
    Marshal(aTran, 3, this.rule_group_id  );
    Marshal(aTran, 4, this.rule_id  );
    Marshal(aTran, 5, this.is_system  );
		}
		
		protected override void Unmarshal ( Transaction aTran )
		{
     // Fields are filled by ref, bypassing the setters, so SetProp is not called for loaded
     // values.
     Unmarshal(aTran, ref m_suggestion_id, 0 );
     Unmarshal(aTran, ref m_sub_action_id, 1 );
     Unmarshal(aTran, ref m_rule_module_id, 2 );
     Unmarshal(aTran, ref m_rule_group_id, 3 );
     Unmarshal(aTran, ref m_rule_id, 4 );
     Unmarshal(aTran, ref m_is_system, 5 );
		}
		
        // Entity Factory
        public static act_suggestion[] RetrieveAll(Transaction aTran)
        {
			// A new provider command replaces aTran.Cmd and carries the retrieve-all script into
			// ExecuteAndConstructArray.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript ( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

		#endregion
	}
}
