using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;



namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Unlike the install tables, this key is Int32 and is exposed through key_id.
	/// </summary>
	[Serializable]
	public class env_environment_property : Entity<env_environment_property>
	{

		/// <summary>
		/// Sets the script ids for this table in SqlScripts the first time this class is used.
		/// </summary>
		static env_environment_property()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 7799041;
			RetrieveSQL = 7799297;
			RetrieveAllSQL = 7799553;
			RetrieveByValAndSQL = 7799554;
			RetrieveByValOrSQL = 7799555;
			UpdateSQL = 7799809;
			DeleteSQL = 7800065;
		}

		public override int key_id { get { return environment_property_id; } set { environment_property_id = value; } }

		private Int32 m_environment_property_id;
		
	   
		/// <summary>
		/// This property accesses the database field: environment_property_id
		/// </summary>
		[SqlField]
		public Int32 environment_property_id { get { return m_environment_property_id; } set { m_environment_property_id = value; SetProp("environment_property_id"); } }
		

		private Int32 m_environment_id;
		
	   
		/// <summary>
		/// This property accesses the database field: environment_id
		/// </summary>
		[SqlField]
		public Int32 environment_id { get { return m_environment_id; } set { m_environment_id = value; SetProp("environment_id"); } }
		

		private Int32 m_property_id;
		
	   
		/// <summary>
		/// This property accesses the database field: property_id
		/// </summary>
		[SqlField]
		public Int32 property_id { get { return m_property_id; } set { m_property_id = value; SetProp("property_id"); } }
		

		private String m_value;
		
	   
		/// <summary>
		/// This property accesses the database field: value
		/// </summary>
		[SqlField]
		public String value { get { return m_value; } set { m_value = value; SetProp("value"); } }
		

	    /// <summary>
	    /// Empty constructor
	    /// </summary>
		public env_environment_property()
		{
		}



		/// <summary>
		/// Returns a checksum-based hash of all rows in the table
		/// </summary>
		/// <returns>hash key</returns>
		public static string Hash (Transaction aTran)
		{
			aTran.CreateCommand();
			// The BIGINT cast lets a checksum times 65,536 exceed int range. Scaling before AVG
			// keeps fractions the integer average would cut: checksums 5 and 6 average to 360,448,
			// not 5. NOLOCK can include uncommitted rows.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[env_environment_property] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object o = aTran.Cmd.ExecuteScalar();
			// An empty table gives NULL and the result "null".
			return o == DBNull.Value ? "null" : (string) o;
		}



		/// <summary>
		/// This method is used by the ConstructArray methods to create an instance of this class.
		/// This method does not go to the database. It is a helper method.
		/// </summary>
		protected static env_environment_property ObjectFactory(object[] aValues)
		{
             env_environment_property anInstance = new env_environment_property(); 
			    // Positions follow the retrieve script's column order. A NULL value throws here,
			    // since DBNull cannot be cast to String.
			    anInstance.environment_property_id = (System.Int32) aValues[0];
				anInstance.environment_id = (System.Int32) aValues[1];
				anInstance.property_id = (System.Int32) aValues[2];
				anInstance.value = (System.String) aValues[3];
            return anInstance;			
		}


		/// <summary>
		/// This method binds the parameters in the SQL command. Used by the insert and update methods
		/// </summary>
		protected static void BindParams (Transaction aTran)
		{
        	// value is bound with size 512. The order must match the Marshal and Unmarshal
        	// indexes.
        	BindParam(aTran, "@environment_property_id", DbType.Int32, 0);        	BindParam(aTran, "@environment_id", DbType.Int32, 0);        	BindParam(aTran, "@property_id", DbType.Int32, 0);        	BindParam(aTran, "@value", DbType.String, 512);		}
        
		
		/// <summary>
		/// Marshal the properties to the out-bound parameters for insert/update/save
		/// </summary>
		protected override void Marshal (Transaction aTran)
		{
			base.Marshal (aTran, 0, environment_property_id);
			base.Marshal (aTran, 1, environment_id);
			base.Marshal (aTran, 2, property_id);
			base.Marshal (aTran, 3, value);
		}


		/// <summary>
		/// Unmarshal the in-bound parameters back to properties
		/// </summary>
		protected override void Unmarshal (Transaction aTran)
		{
            // Assigns the fields by ref and skips SetProp.
            base.Unmarshal (aTran, ref m_environment_property_id, 0);            base.Unmarshal (aTran, ref m_environment_id, 1);            base.Unmarshal (aTran, ref m_property_id, 2);            base.Unmarshal (aTran, ref m_value, 3);		}
		
		
		
		
		/// <summary>
		/// Retrieves all
		/// </summary>
		/// <returns>array of env_environment_property objects</returns>
		public static env_environment_property[] RetrieveAll (Transaction aTran)
		{
			// Drops any command the transaction already held.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
 			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<env_environment_property>.Namespace, Entity<env_environment_property>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}



	}//end of class
		
} //end of namespace
