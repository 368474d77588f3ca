using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;



namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public partial class env_environment_install_registry : Entity<env_environment_install_registry>
	{

		/// <summary>
		/// These ids pick this table's statements out of SqlScripts. A static constructor runs when
		/// this class is first used, not when Entity&lt;T&gt; members are read on their own.
		/// </summary>
		static env_environment_install_registry()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 7733505;
			RetrieveSQL = 7733761;
			RetrieveAllSQL = 7734017;
			RetrieveByValAndSQL = 7734018;
			RetrieveByValOrSQL = 7734019;
			UpdateSQL = 7734273;
			DeleteSQL = 7734529;
		}

		/// <summary>
		/// With an Int64 key this accessor always throws; long_key_id is the one to use.
		/// </summary>
		public override int key_id { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

		public override long long_key_id { get { return environment_install_registry_id; } set { environment_install_registry_id = value; } }
		private Int64 m_environment_install_registry_id;
		
	   
		/// <summary>
		/// This property accesses the database field: environment_install_registry_id
		/// </summary>
		[SqlField]
		public Int64 environment_install_registry_id { get { return m_environment_install_registry_id; } set { m_environment_install_registry_id = value; SetProp("environment_install_registry_id"); } }
		

		private Int32 m_environment_id;
		
	   
		/// <summary>
		/// This property accesses the database field: environment_id
		/// </summary>
		[SqlField]
		public Int32 environment_id { get { return m_environment_id; } set { m_environment_id = value; SetProp("environment_id"); } }
		

		private Int32 m_registry_id;
		
	   
		/// <summary>
		/// This property accesses the database field: registry_id
		/// </summary>
		[SqlField]
		public Int32 registry_id { get { return m_registry_id; } set { m_registry_id = value; SetProp("registry_id"); } }
		

		private Int32 m_app_tid;
		
	   
		/// <summary>
		/// This property accesses the database field: app_tid
		/// </summary>
		[SqlField]
		public Int32 app_tid { get { return m_app_tid; } set { m_app_tid = value; SetProp("app_tid"); } }
		

	    /// <summary>
	    /// Empty constructor
	    /// </summary>
		public env_environment_install_registry()
		{
		}



		/// <summary>
		/// Returns a checksum-based hash of all rows in the table
		/// </summary>
		/// <returns>hash key</returns>
		public static string Hash (Transaction aTran)
		{
			aTran.CreateCommand();
			// Each row checksum is widened to BIGINT and scaled by 65,536 before AVG, so the
			// integer average keeps more detail. Checksums 3 and 4 give 229,376 instead of 3.
			// NOLOCK lets the read see uncommitted rows.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[env_environment_install_registry] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object o = aTran.Cmd.ExecuteScalar();
			// Zero rows make AVG NULL, which is returned as "null".
			return o == DBNull.Value ? "null" : (string) o;
		}



		/// <summary>
		/// This method is used by the ConstructArray methods to create an instance of this class.
		/// This method does not go to the database. It is a helper method.
		/// </summary>
		protected static env_environment_install_registry ObjectFactory(object[] aValues)
		{
             env_environment_install_registry anInstance = new env_environment_install_registry(); 
			    // Each cast needs the exact boxed type at that position. A NULL or a different
			    // integer width throws InvalidCastException.
			    anInstance.environment_install_registry_id = (System.Int64) aValues[0];
				anInstance.environment_id = (System.Int32) aValues[1];
				anInstance.registry_id = (System.Int32) aValues[2];
				anInstance.app_tid = (System.Int32) aValues[3];
            return anInstance;			
		}


		/// <summary>
		/// This method binds the parameters in the SQL command. Used by the insert and update methods
		/// </summary>
		protected static void BindParams (Transaction aTran)
		{
        	// Must stay in step with the Marshal and Unmarshal indexes.
        	BindParam(aTran, "@environment_install_registry_id", DbType.Int64, 0);        	BindParam(aTran, "@environment_id", DbType.Int32, 0);        	BindParam(aTran, "@registry_id", DbType.Int32, 0);        	BindParam(aTran, "@app_tid", DbType.Int32, 0);		}
        
		
		/// <summary>
		/// Marshal the properties to the out-bound parameters for insert/update/save
		/// </summary>
		protected override void Marshal (Transaction aTran)
		{
			base.Marshal (aTran, 0, environment_install_registry_id);
			base.Marshal (aTran, 1, environment_id);
			base.Marshal (aTran, 2, registry_id);
			base.Marshal (aTran, 3, app_tid);
		}


		/// <summary>
		/// Unmarshal the in-bound parameters back to properties
		/// </summary>
		protected override void Unmarshal (Transaction aTran)
		{
            // These writes go by ref into the fields, so they skip SetProp.
            base.Unmarshal (aTran, ref m_environment_install_registry_id, 0);            base.Unmarshal (aTran, ref m_environment_id, 1);            base.Unmarshal (aTran, ref m_registry_id, 2);            base.Unmarshal (aTran, ref m_app_tid, 3);		}
		
		
		
		
		/// <summary>
		/// Retrieves all
		/// </summary>
		/// <returns>array of env_environment_install_registry objects</returns>
		public static env_environment_install_registry[] RetrieveAll (Transaction aTran)
		{
			// Replaces whatever command the transaction held.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
 			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<env_environment_install_registry>.Namespace, Entity<env_environment_install_registry>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}



	}//end of class
		
} //end of namespace
