/*
 * Maps the dbo.env_environment_hierarchy table onto an Entity subclass. Each row links
 * environment_id to parent_environment_id under its own int key. All three columns are ints, bound
 * with size 0, and are addressed at positions 0, 1 and 2 in BindParams, Marshal, Unmarshal and
 * ObjectFactory. Hash and RetrieveAll put a new command on the passed Transaction, in the same way
 * as the other generated entity types.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class env_environment_hierarchy
		:
		Entity<env_environment_hierarchy>
	{
		#region Static constructor

		/// <summary>
		/// Gives the base class this type's namespace and script IDs, which RetrieveAll later uses
		/// to look up its SQL.
		/// </summary>
		static env_environment_hierarchy()
		{
			Entity<env_environment_hierarchy>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<env_environment_hierarchy>.CreateSQL         = 0x00720101; //  7471361
			Entity<env_environment_hierarchy>.RetrieveSQL       = 0x00720201; //  7471617
			Entity<env_environment_hierarchy>.RetrieveAllSQL    = 0x00720301; //  7471873
			Entity<env_environment_hierarchy>.RetrieveByValAndSQL = 0x00720302; //  7471874
			Entity<env_environment_hierarchy>.RetrieveByValOrSQL = 0x00720303; //  7471875
			Entity<env_environment_hierarchy>.UpdateSQL         = 0x00720401; //  7472129
			Entity<env_environment_hierarchy>.DeleteSQL         = 0x00720501; //  7472385
		}
		#endregion

		#region Key

		/// <summary>
		/// The key is the link row's own id, not either of the two environment ids it joins.
		/// </summary>
		public override int key_id
		{
			get { return this.environment_hierarchy_id; }
			set { this.environment_hierarchy_id = value; }
		}

		#endregion

		#region environment_hierarchy_id
		// Primary key(s)
		
		private int m_environment_hierarchy_id;

		[SqlField]
		public int environment_hierarchy_id
		{
			get { return m_environment_hierarchy_id; }
			set 
			{
				m_environment_hierarchy_id = value;
				SetProp("environment_hierarchy_id");
			}
		}
		#endregion

		#region environment_id
		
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

		#region parent_environment_id
		
		/// <summary>
		/// Holds the id of the environment one level up, stored as a plain int with no check
		/// against env_environment.
		/// </summary>
		private int m_parent_environment_id;

		[SqlField]
		public int parent_environment_id
		{
			get { return m_parent_environment_id; }
			set 
			{
				m_parent_environment_id = value;
				SetProp("parent_environment_id");
			}
		}
		#endregion


		public env_environment_hierarchy()  {}

		/// <summary>
		/// Returns the average of each row's BINARY_CHECKSUM times 65536, formatted as text, or
		/// "null" for an empty table. Multiplying before AVG matters because BIGINT averaging
		/// truncates; checksums 2 and 3 give 163840. The nolock hint means concurrent uncommitted
		/// changes can affect the result.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			const string cSql =
			#region inline SQL script
			
			"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) )" + " " +
			"FROM [dbo].[env_environment_hierarchy] WITH (nolock)";
			#endregion
			aTran.Cmd.CommandText = cSql;
			aTran.Cmd.CommandType = CommandType.Text;

			object value = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == value)
				return "null";
			return (string) value;
		}

		/// <summary>
		/// All three slots must hold boxed ints in column order; a long or a DBNull fails the cast.
		/// </summary>
		protected static env_environment_hierarchy ObjectFactory( Object[] aValues)
		{
			return new env_environment_hierarchy
			{
				environment_hierarchy_id        = (int)aValues[0],
				environment_id        = (int)aValues[1],
				parent_environment_id        = (int)aValues[2],
			};
		}

		protected static void BindParams( Transaction aTran )
		{
            env_environment_hierarchy.BindParam( aTran, "@environment_hierarchy_id", DbType.Int32, 0 );
			env_environment_hierarchy.BindParam( aTran, "@environment_id", DbType.Int32, 0 );
			env_environment_hierarchy.BindParam( aTran, "@parent_environment_id", DbType.Int32, 0 );
		}

		/// <summary>
		/// Passes values at positions 0 to 2 to the base. The positions agree with BindParams and
		/// Unmarshal.
		/// </summary>
		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, environment_hierarchy_id );
			base.Marshal( aTran, 1, environment_id );
			base.Marshal( aTran, 2, parent_environment_id );
		}

		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, out m_environment_hierarchy_id, 0 );
			base.Unmarshal( aTran, out m_environment_id, 1 );
			base.Unmarshal( aTran, out m_parent_environment_id, 2 );
		}

		public static env_environment_hierarchy[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();;
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray( aTran );
		}
	}
}
