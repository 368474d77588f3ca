/*
 * Maps one act_sub_action row onto a serializable entity keyed by sub_action_id. The row holds an
 * identifier, name, description, owning action_id, is_system flag and cost. ObjectFactory,
 * BindParams, Marshal and Unmarshal share one seven-column order, from sub_action_id at index 0 to
 * cost at index 6. That order ties row values, command parameters and fields together, so a column
 * added or moved must change in all four. Setters report changes to SetProp. Hash and RetrieveAll
 * run directly on the caller's Transaction.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Data.Common;

	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common;

	/// <summary>
	/// act_sub_action_DTO
	/// </summary>
	[Serializable]
		public class act_sub_action : Entity<act_sub_action>
	{
	  #region FIELDS
	  private int m_sub_action_id;
	private string m_identifier;
	private string m_name;
	private string m_description;
	private int m_action_id;
	private bool m_is_system;
	private int m_cost;
		#endregion
		#region CONSTRUCTION
		 /// <summary>
		 /// These values are lookup keys for SQL scripts; RetrieveAll fetches its text with
		 /// Namespace and RetrieveAllSQL.
		 /// </summary>
		 static act_sub_action()
		{
            Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x90101;
			RetrieveSQL = 0x90201;
			RetrieveAllSQL = 0x90301;
			RetrieveByValAndSQL = 0x90302;
			RetrieveByValOrSQL = 0x90303;
			UpdateSQL = 0x90401;
			DeleteSQL = 0x90501;
						
		}
		
		#endregion
		#region INSTANTIATORS
		/// <summary>
		/// Instantiate new instance of `act_sub_action' class.</summary>
		public act_sub_action()
		{
			
		}
		#endregion
		#region PROPERTIES
		/// <summary>
		/// Gets or sets the value of the object's primary key.
		/// </summary>
		public override int key_id
		{
			// key_id goes through the sub_action_id property, so writes through the key are still
			// reported to SetProp.
			get
			{
				return this.sub_action_id;
			}
			set
			{
				this.sub_action_id = value;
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
		public string identifier
		{
		   get 
		   {
			   return m_identifier;
		   }
		   set 
		   {
				m_identifier = value;
				SetProp ( "identifier" );
			}
		}

		[SqlField]
		public string name
		{
		   get 
		   {
			   return m_name;
		   }
		   set 
		   {
				m_name = value;
				SetProp ( "name" );
			}
		}

		[SqlField]
		public string description
		{
		   get 
		   {
			   return m_description;
		   }
		   set 
		   {
				m_description = value;
				SetProp ( "description" );
			}
		}

		[SqlField]
		public int action_id
		{
		   get 
		   {
			   return m_action_id;
		   }
		   set 
		   {
				m_action_id = value;
				SetProp ( "action_id" );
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
		
		[SqlField]
		public int cost
		{
		   get 
		   {
			   return m_cost;
		   }
		   set 
		   {
				m_cost = value;
				SetProp ( "cost" );
			}
		}

		#endregion
		
		#region METHODS
		public static string Hash(Transaction aTran)
		{
		        aTran.CreateCommand();
				// Per-row BINARY_CHECKSUM values are widened to BIGINT, multiplied by 65536 and
				// averaged as integers. For three rows with checksums 0, 0 and 1, the products 0,
				// 0 and 65536 average to 21845, because the fraction is dropped. NOLOCK lets
				// uncommitted rows count.
				string hash_sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[act_sub_action] WITH (nolock)";
				aTran.Cmd.CommandText = hash_sql;
				aTran.Cmd.CommandType = CommandType.Text;
				object result = aTran.Cmd.ExecuteScalar();
				
				// An empty table makes AVG return NULL, which is reported as the text "null"
				// rather than as a null reference.
				if(result == System.DBNull.Value)
				   return "null";
				else
					return (string)result;
		}
		protected static act_sub_action ObjectFactory ( object[] aValues )
		{
			// Every cast is direct, so a DBNull in any column, the three string columns included,
			// throws InvalidCastException rather than giving null.
			return new act_sub_action ()
			{
				sub_action_id = (int)aValues[0],
				identifier = (string)aValues[1],
				name = (string)aValues[2],
				description = (string)aValues[3],
				action_id = (int)aValues[4],
				is_system = (bool)aValues[5],
				cost = (int)aValues[6],
			};
		}

		protected static void BindParams ( Transaction aTran )
		{
		 	// Integer and boolean parameters pass size 0. The strings are capped at 64 for
		 	// identifier, 128 for name and 1024 for description.
		 	BindParam( aTran, "@sub_action_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@identifier", System.Data.DbType.String, 64);
			BindParam( aTran, "@name", System.Data.DbType.String, 128);
			BindParam( aTran, "@description", System.Data.DbType.String, 1024);
			BindParam( aTran, "@action_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@is_system", System.Data.DbType.Boolean, 0);
			BindParam( aTran, "@cost", System.Data.DbType.Int32, 0);
		}

		protected override void Marshal ( Transaction aTran )
		{
    // Indices 0 to 6 match the parameter order in BindParams and the value order in ObjectFactory.
    Marshal(aTran, 0, this.sub_action_id  );
    Marshal(aTran, 1, this.identifier  );
    Marshal(aTran, 2, this.name  );
    Marshal(aTran, 3, this.description  );
    Marshal(aTran, 4, this.action_id  );
    Marshal(aTran, 5, this.is_system  );
    Marshal(aTran, 6, this.cost  );
		}
		
		protected override void Unmarshal ( Transaction aTran )
		{
     // Writing through ref fills the fields without calling SetProp, so loaded values are not
     // reported as changes.
     Unmarshal(aTran, ref m_sub_action_id, 0 );
     Unmarshal(aTran, ref m_identifier, 1 );
     Unmarshal(aTran, ref m_name, 2 );
     Unmarshal(aTran, ref m_description, 3 );
     Unmarshal(aTran, ref m_action_id, 4 );
     Unmarshal(aTran, ref m_is_system, 5 );
     Unmarshal(aTran, ref m_cost, 6 );
		}
		
        // Entity Factory
        public static act_sub_action[] RetrieveAll(Transaction aTran)
        {
			// aTran.Cmd is replaced by a fresh provider command before ExecuteAndConstructArray
			// runs it, so any earlier command on the transaction is dropped.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript ( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

		#endregion
	}
}
