/*
 * Maps rows of the [dbo].[msi_error] table to msi_error objects and back, with four slots in a
 * fixed order. ObjectFactory and Unmarshal read values into the object, and BindParams and Marshal
 * send them out. The error column is a nullable integer, unlike the required error_id and
 * application_id.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
   using System;
   using System.Data;
   using BriveTor.ASM.DataLayer.BaseLayer;
   using BriveTor.ASM.Common;
   using BriveTor.ASM.DataLayer.Common;
   
   /// <summary>
   /// Error Entity.
   /// </summary>
   [Serializable]
   public partial class msi_error : Entity<msi_error>
   {
     
      #region SQL Methods
      
		static msi_error()
		{
		    Namespace   = SqlScripts.BriveTorNamespace;

			CreateSQL          = 12779777;
            RetrieveSQL        = 12780033;
            RetrieveAllSQL     = 12780289;
            RetrieveByValAndSQL= 12780290;
            RetrieveByValOrSQL = 12780291;
            UpdateSQL          = 12780545;
            DeleteSQL          = 12780801;
		
		}  
		
		/// <summary>
		/// Returns the average of each row's bigint BINARY_CHECKSUM times 0x10000 as text, read
		/// under nolock. An empty table yields the string "null".
		/// </summary>
		public static String Hash( Transaction aTran )
		{
		    aTran.CreateCommand();
		    String sql =  "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_error] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			return ( DBNull.Value == obj ) ? "null" : (string)obj;
		}
		
        /// <summary>
        /// error_id and application_id are unboxed directly, so DBNull in slot 0 or 1 throws. For
        /// slot 2 the test is reversed: a non-null value is unboxed to int?, and DBNull becomes a
        /// null error.
        /// </summary>
        protected static msi_error ObjectFactory( object[] aValues )
        {
		msi_error obj = new msi_error();  
            obj.error_id = (Int32)aValues[0];
            obj.application_id = (int)aValues[1];
            obj.error = (aValues[2] != DBNull.Value) ? (int?)aValues[2] : null;
            obj.message = (aValues[3] == DBNull.Value) ? (String)null : (String)aValues[3];
		    return obj;
        }
        /// <summary>
        /// message is declared with size int.MaxValue, while the other three parameters are
        /// integers with size 0.
        /// </summary>
        protected static void BindParams(Transaction aTran)    
        {            
            BindParam(aTran, "@error_id",      DbType.Int32 ,  0 );
            BindParam(aTran, "@application_id",      DbType.Int32 ,  0 );
            BindParam(aTran, "@error",      DbType.Int32 ,  0 );
            BindParam(aTran, "@message",      DbType.String , int.MaxValue );
        }
        
        
        protected override void Marshal(Transaction aTran)    
        {
              Marshal( aTran, 0, error_id );
              Marshal( aTran, 1, application_id );
              Marshal( aTran, 2, error );
              Marshal( aTran, 3, message );
        }
        
        /// <summary>
        /// Reads by the same indexes 0 to 3 straight into the backing fields, so SetProp is not
        /// called.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)   
        {
              Unmarshal( aTran, ref m_error_id, 0 );
              Unmarshal( aTran, ref m_application_id, 1 );
              Unmarshal( aTran, ref m_error, 2 );
              Unmarshal( aTran, ref m_message, 3 );
        }
        
        /// <summary>
        /// Swaps in a new command from ProviderFactory, loads the RetrieveAllSQL script and hands
        /// off to ExecuteAndConstructArray.
        /// </summary>
        public static msi_error[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
	        aTran.Cmd.CommandType = CommandType.Text;
	        return ExecuteAndConstructArray(aTran);
        }
        
        
        #endregion        
   }
}
