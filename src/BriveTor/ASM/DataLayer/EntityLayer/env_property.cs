using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;



namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Keyed by the Int32 property_id, which key_id reads and writes.
	/// </summary>
	[Serializable]
	public class env_property : Entity<env_property>
	{

		/// <summary>
		/// Ties this class to its SqlScripts ids; runs on first use of this class.
		/// </summary>
		static env_property()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 7864577;
			RetrieveSQL = 7864833;
			RetrieveAllSQL = 7865089;
			RetrieveByValAndSQL = 7865090;
			RetrieveByValOrSQL = 7865091;
			UpdateSQL = 7865345;
			DeleteSQL = 7865601;
		}

		public override int key_id { get { return property_id; } set { property_id = value; } }

		private Int32 m_property_id;
		
	   
		/// <summary>
		/// This property accesses the database field: property_id
		/// </summary>
		[SqlField]
		public Int32 property_id { get { return m_property_id; } set { m_property_id = value; SetProp("property_id"); } }
		

		private String m_identifier;
		
	   
		/// <summary>
		/// This property accesses the database field: identifier
		/// </summary>
		[SqlField]
		public String identifier { get { return m_identifier; } set { m_identifier = value; SetProp("identifier"); } }
		

		private String m_description;
		
	   
		/// <summary>
		/// This property accesses the database field: description
		/// </summary>
		[SqlField]
		public String description { get { return m_description; } set { m_description = value; SetProp("description"); } }
		

	    /// <summary>
	    /// Empty constructor
	    /// </summary>
		public env_property()
		{
		}



		/// <summary>
		/// Returns a checksum-based hash of all rows in the table
		/// </summary>
		/// <returns>hash key</returns>
		public static string Hash (Transaction aTran)
		{
			aTran.CreateCommand();
			// Casting to BIGINT before the 65,536 multiply avoids int overflow, and scaling before
			// AVG keeps precision. Checksums 7 and 8 average to 491,520 rather than 7. NOLOCK does
			// not wait for locks.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[env_property] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object o = aTran.Cmd.ExecuteScalar();
			// "null" means the table has no rows.
			return o == DBNull.Value ? "null" : (string) o;
		}



		/// <summary>
		/// This method is used by the ConstructArray methods to create an instance of this class.
		/// This method does not go to the database. It is a helper method.
		/// </summary>
		protected static env_property ObjectFactory(object[] aValues)
		{
             env_property anInstance = new env_property(); 
			    anInstance.property_id = (System.Int32) aValues[0];
				// A NULL identifier or description throws InvalidCastException, since DBNull
				// cannot be cast to String.
				anInstance.identifier = (System.String) aValues[1];
				anInstance.description = (System.String) aValues[2];
            return anInstance;			
		}


		/// <summary>
		/// This method binds the parameters in the SQL command. Used by the insert and update methods
		/// </summary>
		protected static void BindParams (Transaction aTran)
		{
        	// identifier is bound at size 128 and description at 512. The order must match Marshal
        	// and Unmarshal.
        	BindParam(aTran, "@property_id", DbType.Int32, 0);        	BindParam(aTran, "@identifier", DbType.String, 128);        	BindParam(aTran, "@description", DbType.String, 512);		}
        
		
		/// <summary>
		/// Marshal the properties to the out-bound parameters for insert/update/save
		/// </summary>
		protected override void Marshal (Transaction aTran)
		{
			base.Marshal (aTran, 0, property_id);
			base.Marshal (aTran, 1, identifier);
			base.Marshal (aTran, 2, description);
		}


		/// <summary>
		/// Unmarshal the in-bound parameters back to properties
		/// </summary>
		protected override void Unmarshal (Transaction aTran)
		{
            // Writes the fields directly by ref, so SetProp is skipped.
            base.Unmarshal (aTran, ref m_property_id, 0);            base.Unmarshal (aTran, ref m_identifier, 1);            base.Unmarshal (aTran, ref m_description, 2);		}
		
		
		
		
		/// <summary>
		/// Retrieves all
		/// </summary>
		/// <returns>array of env_property objects</returns>
		public static env_property[] RetrieveAll (Transaction aTran)
		{
			// Discards any earlier command on the transaction.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
 			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<env_property>.Namespace, Entity<env_property>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}



	}//end of class
		
} //end of namespace
