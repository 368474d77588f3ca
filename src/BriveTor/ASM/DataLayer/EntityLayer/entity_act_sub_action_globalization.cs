/*
 * Maps one act_sub_action_globalization row onto a serializable entity keyed by
 * sub_action_globalization_id. The row holds locale-specific name, description and identifier text
 * for a sub_action_id under an integer locale. ObjectFactory, BindParams, Marshal and Unmarshal
 * share one six-column order, with identifier last at index 5, and that order must stay aligned in
 * all four. Setters report changes to SetProp. Hash and RetrieveAll run their SQL on the caller's
 * Transaction.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Data.Common;

	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common;

	/// <summary>
	/// act_sub_action_globalization_DTO
	/// </summary>
	[Serializable]
		public class act_sub_action_globalization : Entity<act_sub_action_globalization>
	{
	  #region FIELDS
	  private int m_sub_action_globalization_id;
	private int m_sub_action_id;
	private int m_locale;
	private string m_name;
	private string m_description;
	private string m_identifier;
		#endregion
		#region CONSTRUCTION
		 /// <summary>
		 /// The hex values are keys into the script registry under Namespace; RetrieveAll reads the
		 /// RetrieveAllSQL one.
		 /// </summary>
		 static act_sub_action_globalization()
		{
            Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 0x01750101;
			RetrieveSQL = 0x01750201;
			RetrieveAllSQL = 0x01750301;
			RetrieveByValAndSQL = 0x01750302;
			RetrieveByValOrSQL = 0x01750303;
			UpdateSQL = 0x01750401;
			DeleteSQL = 0x01750501;
						
		}
		
		#endregion
		#region INSTANTIATORS
		/// <summary>
		/// Instantiate new instance of `act_sub_action_globalization' class.</summary>
		public act_sub_action_globalization()
		{
			
		}
		#endregion
		#region PROPERTIES
		/// <summary>
		/// Gets or sets the value of the object's primary key.
		/// </summary>
		public override int key_id
		{
			// Reads and writes go through the sub_action_globalization_id property, so key changes
			// reach SetProp too.
			get
			{
				return this.sub_action_globalization_id;
			}
			set
			{
				this.sub_action_globalization_id = value;
			}
		}

		[SqlField]
		public int sub_action_globalization_id
		{
		   get 
		   {
			   return m_sub_action_globalization_id;
		   }
		   set 
		   {
				m_sub_action_globalization_id = value;
				SetProp ( "sub_action_globalization_id" );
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
		public int locale
		{
		   get 
		   {
			   return m_locale;
		   }
		   set 
		   {
				m_locale = value;
				SetProp ( "locale" );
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

		#endregion
		
		#region METHODS
		public static string Hash(Transaction aTran)
		{
		        aTran.CreateCommand();
				// Each row's checksum becomes a BIGINT times 65536, and AVG of those integers is
				// cast to text. With rows of checksum 2 and 5: 131072 and 327680 average to
				// 229376, returned as "229376". NOLOCK reads skip shared locks, so uncommitted
				// rows may be included.
				string hash_sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[act_sub_action_globalization] WITH (nolock)";
				aTran.Cmd.CommandText = hash_sql;
				aTran.Cmd.CommandType = CommandType.Text;
				object result = aTran.Cmd.ExecuteScalar();
				
				// No rows gives a NULL average, returned as "null".
				if(result == System.DBNull.Value)
				   return "null";
				else
					return (string)result;
		}
		protected static act_sub_action_globalization ObjectFactory ( object[] aValues )
		{
			// identifier is the one column where DBNull becomes a null string. name and
			// description are cast directly, so a DBNull there throws InvalidCastException.
			return new act_sub_action_globalization ()
			{
				sub_action_globalization_id = (int)aValues[0],
				sub_action_id = (int)aValues[1],
				locale = (int)aValues[2],
				name = (string)aValues[3],
				description = (string)aValues[4],
				identifier = aValues[5] == System.DBNull.Value ? null : (string)aValues[5],
			};
		}

		protected static void BindParams ( Transaction aTran )
		{
		 	// Size 0 is passed for the integer parameters. The string limits are 128 for name,
		 	// 1024 for description and 64 for identifier.
		 	BindParam( aTran, "@sub_action_globalization_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@sub_action_id", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@locale", System.Data.DbType.Int32, 0);
			BindParam( aTran, "@name", System.Data.DbType.String, 128);
			BindParam( aTran, "@description", System.Data.DbType.String, 1024);
			BindParam( aTran, "@identifier", System.Data.DbType.String, 64);
		}

		protected override void Marshal ( Transaction aTran )
		{
    // Index i here is the i-th parameter in BindParams and the i-th value in ObjectFactory.
    Marshal(aTran, 0, this.sub_action_globalization_id  );
    Marshal(aTran, 1, this.sub_action_id  );
    Marshal(aTran, 2, this.locale  );
    Marshal(aTran, 3, this.name  );
    Marshal(aTran, 4, this.description  );
    Marshal(aTran, 5, this.identifier  );
		}
		
		protected override void Unmarshal ( Transaction aTran )
		{
     // Fields are filled by ref, which skips the property setters and so skips SetProp.
     Unmarshal(aTran, ref m_sub_action_globalization_id, 0 );
     Unmarshal(aTran, ref m_sub_action_id, 1 );
     Unmarshal(aTran, ref m_locale, 2 );
     Unmarshal(aTran, ref m_name, 3 );
     Unmarshal(aTran, ref m_description, 4 );
     Unmarshal(aTran, ref m_identifier, 5 );
		}
		
        // Entity Factory
        public static act_sub_action_globalization[] RetrieveAll(Transaction aTran)
        {
			// The transaction's command is replaced with a new provider command before
			// ExecuteAndConstructArray runs it.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript ( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

		#endregion
	}
}
