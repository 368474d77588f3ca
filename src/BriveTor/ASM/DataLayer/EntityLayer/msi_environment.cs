/*
 * Maps rows of the [dbo].[msi_environment] table to msi_environment objects and back. The static
 * constructor sets the script ids that are resolved through SqlScripts under Namespace.
 * ObjectFactory builds an object from a row's values by position, and Unmarshal refills the
 * backing fields. BindParams and Marshal handle outgoing values, and all four share slot order 0
 * to 5. Hash returns a single checksum string for the table.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
   using System;
   using System.Data;
   using BriveTor.ASM.DataLayer.BaseLayer;
   using BriveTor.ASM.Common;
   using BriveTor.ASM.DataLayer.Common;
   
   /// <summary>
   /// Environment Entity.
   /// </summary>
   [Serializable]
   public partial class msi_environment : Entity<msi_environment>
   {
     
      #region SQL Methods
      
		/// <summary>
		/// As a static constructor it runs once before the first static member access, so
		/// RetrieveAllSQL is already set when RetrieveAll reads it.
		/// </summary>
		static msi_environment()
		{
		    Namespace   = SqlScripts.BriveTorNamespace;

			CreateSQL          = 12714241;
            RetrieveSQL        = 12714497;
            RetrieveAllSQL     = 12714753;
            RetrieveByValAndSQL= 12714754;
            RetrieveByValOrSQL = 12714755;
            UpdateSQL          = 12715009;
            DeleteSQL          = 12715265;
		
		}  
		
		/// <summary>
		/// Averages each row's BINARY_CHECKSUM, cast to bigint and scaled by 0x10000, and returns
		/// the result as NVARCHAR(32) text. An empty table gives NULL, which maps to the string
		/// "null". Because of nolock, the read does not wait on other transactions' locks.
		/// </summary>
		public static String Hash( Transaction aTran )
		{
		    aTran.CreateCommand();
		    String sql =  "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_environment] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			return ( DBNull.Value == obj ) ? "null" : (string)obj;
		}
		
        /// <summary>
        /// Slots 0 and 1 are unboxed straight to int, so a DBNull in either throws, while the four
        /// string slots map DBNull to null. The values are set through the property setters, so
        /// SetProp fires for every column.
        /// </summary>
        protected static msi_environment ObjectFactory( object[] aValues )
        {
		msi_environment obj = new msi_environment();  
            obj.environment_id = (Int32)aValues[0];
            obj.application_id = (int)aValues[1];
            obj.environment = (aValues[2] == DBNull.Value) ? (String)null : (String)aValues[2];
            obj.name = (aValues[3] == DBNull.Value) ? (String)null : (String)aValues[3];
            obj.value = (aValues[4] == DBNull.Value) ? (String)null : (String)aValues[4];
            obj.component_ = (aValues[5] == DBNull.Value) ? (String)null : (String)aValues[5];
		    return obj;
        }
        /// <summary>
        /// Declares six parameters in the same order as the Marshal indexes. name and value allow
        /// 1024 characters, the other strings allow 512, and the integers pass size 0.
        /// </summary>
        protected static void BindParams(Transaction aTran)    
        {            
            BindParam(aTran, "@environment_id",      DbType.Int32 ,  0 );
            BindParam(aTran, "@application_id",      DbType.Int32 ,  0 );
            BindParam(aTran, "@environment",      DbType.String , 512 );
            BindParam(aTran, "@name",      DbType.String , 1024 );
            BindParam(aTran, "@value",      DbType.String , 1024 );
            BindParam(aTran, "@component_",      DbType.String , 512 );
        }
        
        
        protected override void Marshal(Transaction aTran)    
        {
              Marshal( aTran, 0, environment_id );
              Marshal( aTran, 1, application_id );
              Marshal( aTran, 2, environment );
              Marshal( aTran, 3, name );
              Marshal( aTran, 4, value );
              Marshal( aTran, 5, component_ );
        }
        
        /// <summary>
        /// Fills the m_ fields directly through ref arguments, bypassing the property setters and
        /// therefore SetProp.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)   
        {
              Unmarshal( aTran, ref m_environment_id, 0 );
              Unmarshal( aTran, ref m_application_id, 1 );
              Unmarshal( aTran, ref m_environment, 2 );
              Unmarshal( aTran, ref m_name, 3 );
              Unmarshal( aTran, ref m_value, 4 );
              Unmarshal( aTran, ref m_component_, 5 );
        }
        
        /// <summary>
        /// Gets a new command from the transaction's ProviderFactory, overwriting aTran.Cmd, and
        /// sets its text to the script stored under RetrieveAllSQL. ExecuteAndConstructArray then
        /// runs it and returns the array.
        /// </summary>
        public static msi_environment[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
	        aTran.Cmd.CommandType = CommandType.Text;
	        return ExecuteAndConstructArray(aTran);
        }
        
        
        #endregion        
   }
}
