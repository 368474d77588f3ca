/*
 * Maps the dbo.env_environment_install_component table onto an Entity subclass. The table's key is
 * a long, so this type uses long_key_id, and the int key_id is disabled. Alongside the standard
 * generated members, two helpers delete rows: DeleteByEnvApplicationID loads an embedded SQL
 * script, ReplaceAppIDs substitutes a comma-separated id list for its {APP_IDS} token, and the
 * method then swaps in {ENV_ID} before executing. Column positions 0 to 3 are shared by the
 * binding, marshalling and factory methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class env_environment_install_component
		:
		Entity<env_environment_install_component>
	{
		#region Static constructor

		/// <summary>
		/// Assigns the namespace and script IDs that the generic base and RetrieveAll use for this
		/// type.
		/// </summary>
		static env_environment_install_component()
		{
			Entity<env_environment_install_component>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<env_environment_install_component>.CreateSQL         = 0x00730101; //  7536897
			Entity<env_environment_install_component>.RetrieveSQL       = 0x00730201; //  7537153
			Entity<env_environment_install_component>.RetrieveAllSQL    = 0x00730301; //  7537409
			Entity<env_environment_install_component>.RetrieveByValAndSQL = 0x00730302; //  7537410
			Entity<env_environment_install_component>.RetrieveByValOrSQL = 0x00730303; //  7537411
			Entity<env_environment_install_component>.UpdateSQL         = 0x00730401; //  7537665
			Entity<env_environment_install_component>.DeleteSQL         = 0x00730501; //  7537921
		}
		#endregion

		#region Key

		/// <summary>
		/// Any access to the int key throws NotSupportedException, because the id is a long and
		/// cannot go through key_id.
		/// </summary>
		public override int key_id
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Carries the 64-bit key that replaces key_id for this type.
		/// </summary>
		public override long long_key_id
		{
			get { return this.environment_install_component_id; }
			set { this.environment_install_component_id = value; }
		}

		#endregion

		#region environment_install_component_id
		// Primary key(s)
		
		private long m_environment_install_component_id;

		[SqlField]
		public long environment_install_component_id
		{
			get { return m_environment_install_component_id; }
			set 
			{
				m_environment_install_component_id = value;
				SetProp("environment_install_component_id");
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

		#region component_id
		
		private int m_component_id;

		[SqlField]
		public int component_id
		{
			get { return m_component_id; }
			set 
			{
				m_component_id = value;
				SetProp("component_id");
			}
		}
		#endregion

		#region app_tid
		
		private int m_app_tid;

		[SqlField]
		public int app_tid
		{
			get { return m_app_tid; }
			set 
			{
				m_app_tid = value;
				SetProp("app_tid");
			}
		}
		#endregion


		public env_environment_install_component()  {}

		/// <summary>
		/// Returns the table's scaled average BINARY_CHECKSUM as text, or "null" when there are no
		/// rows. Scaling by 0x10000 before AVG keeps fractions that integer averaging would drop;
		/// checksums 1 and 2 give 98304.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			const string cSql =
			#region inline SQL script
			
			"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) )" + " " +
			"FROM [dbo].[env_environment_install_component] WITH (nolock)";
			#endregion
			aTran.Cmd.CommandText = cSql;
			aTran.Cmd.CommandType = CommandType.Text;

			object value = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == value)
				return "null";
			return (string) value;
		}

		/// <summary>
		/// Slot 0 must be a boxed long, not an int; an Int32 in that slot makes the unboxing cast
		/// throw. Slots 1 to 3 must be boxed ints.
		/// </summary>
		protected static env_environment_install_component ObjectFactory( Object[] aValues)
		{
			return new env_environment_install_component
			{
				environment_install_component_id        = (long)aValues[0],
				environment_id        = (int)aValues[1],
				component_id        = (int)aValues[2],
				app_tid        = (int)aValues[3],
			};
		}

		/// <summary>
		/// The key is bound as Int64, which matches the long field; the other three columns are
		/// bound as Int32.
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
            env_environment_install_component.BindParam( aTran, "@environment_install_component_id", DbType.Int64, 0 );
			env_environment_install_component.BindParam( aTran, "@environment_id", DbType.Int32, 0 );
			env_environment_install_component.BindParam( aTran, "@component_id", DbType.Int32, 0 );
			env_environment_install_component.BindParam( aTran, "@app_tid", DbType.Int32, 0 );
		}

		protected override void Marshal( Transaction aTran )
		{
			base.Marshal( aTran, 0, environment_install_component_id );
			base.Marshal( aTran, 1, environment_id );
			base.Marshal( aTran, 2, component_id );
			base.Marshal( aTran, 3, app_tid );
		}

		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, out m_environment_install_component_id, 0 );
			base.Unmarshal( aTran, out m_environment_id, 1 );
			base.Unmarshal( aTran, out m_component_id, 2 );
			base.Unmarshal( aTran, out m_app_tid, 3 );
		}

		public static env_environment_install_component[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();;
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray( aTran );
		}

        /// <summary>
        /// Appends "id," for each value, then drops the trailing comma. For example, 3 and 7 become
        /// "3,7", and an empty sequence becomes "". Every occurrence of {APP_IDS} is replaced; all
        /// other text is left as is.
        /// </summary>
        public static string ReplaceAppIDs(string tokenised, IEnumerable<int> app_ids)
        {
            StringBuilder ids = new StringBuilder();
            foreach (int app_id in app_ids)
                ids.AppendFormat("{0},", app_id);

            string app_id_list = ids.Length > 0 ? ids.ToString(0, ids.Length - 1) : "";

            return tokenised.Replace("{APP_IDS}", app_id_list);
        }

        /// <summary>
        /// Builds the command by plain text substitution of the two tokens, not by SQL parameters.
        /// The ids are ints, so only their digit text is inserted. The method runs the result with
        /// ExecuteNonQuery and ignores the affected row count.
        /// </summary>
        public static void DeleteByEnvApplicationID(Transaction tran, int env_id, IEnumerable<int> app_ids)
        {
            tran.CreateCommand();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.env_environment_install_component.sql");
            tran.Cmd.CommandText = ReplaceAppIDs(sql, app_ids).Replace("{ENV_ID}", env_id.ToString());
            tran.Cmd.CommandType = CommandType.Text;
            tran.Cmd.ExecuteNonQuery();
        }
    }
}
