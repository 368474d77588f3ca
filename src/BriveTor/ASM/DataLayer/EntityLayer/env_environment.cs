/*
 * Maps the dbo.env_environment table onto an Entity subclass with six columns: an int key, two
 * strings, a bool and two DateTimes, all handled at positions 0 to 5. Alongside the standard
 * generated members, it adds DeleteAllInstallData. That method runs an embedded SQL script and
 * groups the script's (environment id, app id) result rows into a dictionary. Hash and RetrieveAll
 * follow the same command pattern as the other entities, building the command on the caller's
 * Transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class env_environment
		:
		Entity<env_environment>
	{
		#region Static constructor

		/// <summary>
		/// Registers this type's script IDs and namespace on the generic base; the values stay
		/// fixed for every instance.
		/// </summary>
		static env_environment()
		{
			Entity<env_environment>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<env_environment>.CreateSQL         = 0x00710101; //  7405825
			Entity<env_environment>.RetrieveSQL       = 0x00710201; //  7406081
			Entity<env_environment>.RetrieveAllSQL    = 0x00710301; //  7406337
			Entity<env_environment>.RetrieveByValAndSQL = 0x00710302; //  7406338
			Entity<env_environment>.RetrieveByValOrSQL = 0x00710303; //  7406339
			Entity<env_environment>.UpdateSQL         = 0x00710401; //  7406593
			Entity<env_environment>.DeleteSQL         = 0x00710501; //  7406849
		}
		#endregion

		#region Key

		/// <summary>
		/// The generic key reads and writes environment_id.
		/// </summary>
		public override int key_id
		{
			get { return this.environment_id; }
			set { this.environment_id = value; }
		}

		#endregion

		#region environment_id
		// Primary key(s)
		
		private int m_environment_id;

		[SqlField]
		public int environment_id
		{
			get { return m_environment_id; }
			set 
			{
				m_environment_id = value;
				SetProp("environment_id");
			}
		}
		#endregion

		#region identifier
		
		private string m_identifier;

		[SqlField]
		public string identifier
		{
			get { return m_identifier; }
			set 
			{
				m_identifier = value;
				SetProp("identifier");
			}
		}
		#endregion

		#region description
		
		private string m_description;

		[SqlField]
		public string description
		{
			get { return m_description; }
			set 
			{
				m_description = value;
				SetProp("description");
			}
		}
		#endregion

		#region is_abstract
		
		private bool m_is_abstract;

		[SqlField]
		public bool is_abstract
		{
			get { return m_is_abstract; }
			set 
			{
				m_is_abstract = value;
				SetProp("is_abstract");
			}
		}
		#endregion

		#region environment_changed

		/// <summary>
		/// A new instance starts with the current time converted to UTC. ObjectFactory and
		/// Unmarshal then overwrite it with the stored value.
		/// </summary>
		DateTime m_environment_changed = DateTime.Now.ToUniversalTime();

		[SqlField]
		public DateTime environment_changed
		{
			get { return m_environment_changed; }
			set 
			{
				m_environment_changed = value;
				SetProp("environment_changed");
			}
		}
		#endregion

		#region components_processed

		DateTime m_components_processed = DateTime.Now.ToUniversalTime();

		[SqlField]
		public DateTime components_processed
		{
			get { return m_components_processed; }
			set 
			{
				m_components_processed = value;
				SetProp("components_processed");
			}
		}
		#endregion


		public env_environment()  {}

		/// <summary>
		/// Computes an average of BINARY_CHECKSUM values scaled by 0x10000 and returns it as
		/// NVARCHAR text. The scaling happens before AVG, so rows with checksums 1 and 2 yield
		/// 98304. An empty table yields "null". The read is done with nolock, so uncommitted rows
		/// can be included.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			const string cSql =
			#region inline SQL script
			
			"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) )" + " " +
			"FROM [dbo].[env_environment] WITH (nolock)";
			#endregion
			aTran.Cmd.CommandText = cSql;
			aTran.Cmd.CommandType = CommandType.Text;

			object value = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == value)
				return "null";
			return (string) value;
		}

		/// <summary>
		/// Slots 4 and 5 must hold boxed DateTime values, and slot 3 a boxed bool. A DBNull in any
		/// value-type slot makes its cast throw.
		/// </summary>
		protected static env_environment ObjectFactory( Object[] aValues)
		{
			return new env_environment
			{
				environment_id        = (int)aValues[0],
				identifier        = (string)aValues[1],
				description        = (string)aValues[2],
				is_abstract        = (bool)aValues[3],
				environment_changed        = (DateTime)aValues[4],
				components_processed        = (DateTime)aValues[5],
			};
		}

		/// <summary>
		/// Registers one parameter per column. Sizes are given only for the two strings (128 and
		/// 512); fixed-size types pass 0.
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
            env_environment.BindParam( aTran, "@environment_id", DbType.Int32, 0 );
			env_environment.BindParam( aTran, "@identifier", DbType.String, 128 );
			env_environment.BindParam( aTran, "@description", DbType.String, 512 );
			env_environment.BindParam( aTran, "@is_abstract", DbType.Boolean, 0 );
			env_environment.BindParam( aTran, "@environment_changed", DbType.DateTime, 0 );
			env_environment.BindParam( aTran, "@components_processed", DbType.DateTime, 0 );
		}

		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, environment_id );
			base.Marshal( aTran, 1, identifier );
			base.Marshal( aTran, 2, description );
			base.Marshal( aTran, 3, is_abstract );
			base.Marshal( aTran, 4, environment_changed );
			base.Marshal( aTran, 5, components_processed );
		}

		/// <summary>
		/// Reads positions 0 to 5 straight into the backing fields, bypassing SetProp and replacing
		/// the constructor-time default timestamps.
		/// </summary>
		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, out m_environment_id, 0 );
			base.Unmarshal( aTran, out m_identifier, 1 );
			base.Unmarshal( aTran, out m_description, 2 );
			base.Unmarshal( aTran, out m_is_abstract, 3 );
			base.Unmarshal( aTran, out m_environment_changed, 4 );
			base.Unmarshal( aTran, out m_components_processed, 5 );
		}

		public static env_environment[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();;
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray( aTran );
		} 

        /// <summary>
        /// Returns a map from each environment id to the app ids in the script's result. Empty
        /// results produce an empty dictionary.
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> DeleteAllInstallData(Transaction tran)
        {
            System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> deleted = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>();

            //Delete environment_component
            tran.CreateCommand();
            tran.Cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.env_environment_delete_install_data.sql");
            tran.Cmd.CommandType = CommandType.Text;
            using (System.Data.Common.DbDataReader rdr = tran.Cmd.ExecuteReader())
            {
                if (rdr.HasRows)
                {
                    // A sentinel that forces a new list for the first row. Rows must arrive
                    // grouped by environment id. Rows (1,10), (1,11), (2,10) give {1: [10, 11], 2:
                    // [10]}. An id that reappears after a different one makes Add throw on the
                    // duplicate key.
                    int last_env = int.MaxValue;
                    while (rdr.Read())
                    {
                        int env_id = rdr.GetInt32(0);
                        int app_id = rdr.GetInt32(1);
                        if (last_env != env_id)
                        {
                            deleted.Add(env_id, new System.Collections.Generic.List<int>());
                            last_env = env_id;
                        }
                        deleted[env_id].Add(app_id);
                    }
                }
                // Returning inside the using block disposes the reader before the caller receives
                // the dictionary.
                return deleted;
            }
        }
    }
}
