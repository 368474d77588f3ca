/*
 * Maps one act_choice row, which pairs a sub-action with a rule, onto a serializable entity built
 * on Entity<act_choice>. ObjectFactory, BindParams, Marshal and Unmarshal all use the same column
 * order: choice_id, sub_action_id, rule_id, is_system. That order links row values, command
 * parameters and fields. Property setters report each change to SetProp. Hash and RetrieveAll run
 * their own SQL on the caller's Transaction.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Data.Common;

	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common;

	/// <summary>
	/// act_choice_DTO
	/// </summary>
	[Serializable]
		public partial class act_choice : Entity<act_choice>
	{
	  #region FIELDS
	  private int m_choice_id;
	private int m_sub_action_id;
	private int m_rule_id;
	private bool m_is_system;
		#endregion
		#region CONSTRUCTION
		 /// <summary>
		 /// RetrieveAll looks up its SQL text by Namespace and RetrieveAllSQL, so these values are
		 /// keys that select scripts, not SQL themselves.
		 /// </summary>
		 static act_choice()
		{
            Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x80101;
			RetrieveSQL = 0x80201;
			RetrieveAllSQL = 0x80301;
			RetrieveByValAndSQL = 0x80302;
			RetrieveByValOrSQL = 0x80303;
			UpdateSQL = 0x80401;
			DeleteSQL = 0x80501;
						
		}
		
		#endregion
		#region INSTANTIATORS
		/// <summary>
		/// Instantiate new instance of `act_choice' class.</summary>
		public act_choice()
		{
			
		}
		#endregion
		#region PROPERTIES
		/// <summary>
		/// Gets or sets the value of the object's primary key.
		/// </summary>
		public override int key_id
		{
			// key_id goes through the choice_id property, so a change made here is still reported
			// to SetProp under choice_id.
			get
			{
				return this.choice_id;
			}
			set
			{
				this.choice_id = value;
			}
		}

		[SqlField]
		public int choice_id
		{
		   get 
		   {
			   return m_choice_id;
		   }
		   set 
		   {
				m_choice_id = value;
				SetProp ( "choice_id" );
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
		public int rule_id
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
				// Each row's BINARY_CHECKSUM is widened to BIGINT and multiplied by 0x10000
				// (65536), and the integer average is returned as text. For checksums 1 and 2:
				// 65536 and 131072 average to 98304, giving "98304". NOLOCK reads without shared
				// locks, so uncommitted rows can be counted.
				string hash_sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[act_choice] WITH (nolock)";
				aTran.Cmd.CommandText = hash_sql;
				aTran.Cmd.CommandType = CommandType.Text;
				object result = aTran.Cmd.ExecuteScalar();
				
				// AVG over an empty table yields NULL, which arrives as DBNull and is returned as
				// the string "null".
				if(result == System.DBNull.Value)
				   return "null";
				else
					return (string)result;
		}
		protected static act_choice ObjectFactory ( object[] aValues )
		{
			// Values arrive in column order. The casts are direct, so a DBNull in any of the four
			// columns throws InvalidCastException.
			return new act_choice ()
			{
				choice_id = (int)aValues[0],
				sub_action_id = (int)aValues[1],
				rule_id = (int)aValues[2],
				is_system = (bool)aValues[3],
			};
		}

		protected static void BindParams ( Transaction aTran )
		{
		 	BindParam( aTran, "@choice_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@sub_action_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@rule_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@is_system", System.Data.DbType.Boolean, 0);
		}

		protected override void Marshal ( Transaction aTran )
		{
    // Indices 0 to 3 follow the same order as BindParams and ObjectFactory.
    Marshal(aTran, 0, this.choice_id  );
    Marshal(aTran, 1, this.sub_action_id  );
    Marshal(aTran, 2, this.rule_id  );
    Marshal(aTran, 3, this.is_system  );
		}
		
		protected override void Unmarshal ( Transaction aTran )
		{
     // Values are written straight into the fields by ref, so SetProp is not called for anything
     // loaded this way.
     Unmarshal(aTran, ref m_choice_id, 0 );
     Unmarshal(aTran, ref m_sub_action_id, 1 );
     Unmarshal(aTran, ref m_rule_id, 2 );
     Unmarshal(aTran, ref m_is_system, 3 );
		}
		
        // Entity Factory
        public static act_choice[] RetrieveAll(Transaction aTran)
        {
			// A new command from the provider factory replaces aTran.Cmd, and
			// ExecuteAndConstructArray then runs that command to build the result array.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript ( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

		#endregion
	}
}
