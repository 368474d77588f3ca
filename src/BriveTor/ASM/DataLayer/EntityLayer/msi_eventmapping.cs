/*
 * Maps rows of the [dbo].[msi_eventmapping] table to msi_eventmapping objects and back, with six
 * slots in a fixed order. Object creation goes through ObjectFactory, and Unmarshal refills the
 * backing fields, while BindParams and Marshal send values out. Slot 4 goes by three names: the
 * property eevent, the field m_event and the parameter @event. Hash fingerprints the whole table.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
   using System;
   using System.Data;
   using BriveTor.ASM.DataLayer.BaseLayer;
   using BriveTor.ASM.Common;
   using BriveTor.ASM.DataLayer.Common;
   
   /// <summary>
   /// Eventmapping Entity.
   /// </summary>
   [Serializable]
   public partial class msi_eventmapping : Entity<msi_eventmapping>
   {
     
      #region SQL Methods
      
		/// <summary>
		/// Runs once before any static member is used, so the ids that RetrieveAll passes to
		/// SqlScripts are in place by the time it runs.
		/// </summary>
		static msi_eventmapping()
		{
		    Namespace   = SqlScripts.BriveTorNamespace;

			CreateSQL          = 12845313;
            RetrieveSQL        = 12845569;
            RetrieveAllSQL     = 12845825;
            RetrieveByValAndSQL= 12845826;
            RetrieveByValOrSQL = 12845827;
            UpdateSQL          = 12846081;
            DeleteSQL          = 12846337;
		
		}  
		
		/// <summary>
		/// Returns the table's average bigint BINARY_CHECKSUM, scaled by 0x10000, as text, without
		/// waiting on locks because of nolock. An empty table gives "null".
		/// </summary>
		public static String Hash( Transaction aTran )
		{
		    aTran.CreateCommand();
		    String sql =  "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_eventmapping] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			return ( DBNull.Value == obj ) ? "null" : (string)obj;
		}
		
        /// <summary>
        /// DBNull in slot 0 or 1 makes the unboxing throw, while the string slots 2 to 5 accept
        /// DBNull as null. Slot 4 is set through eevent.
        /// </summary>
        protected static msi_eventmapping ObjectFactory( object[] aValues )
        {
		msi_eventmapping obj = new msi_eventmapping();  
            obj.eventmapping_id = (Int32)aValues[0];
            obj.application_id = (int)aValues[1];
            obj.dialog_ = (aValues[2] == DBNull.Value) ? (String)null : (String)aValues[2];
            obj.control_ = (aValues[3] == DBNull.Value) ? (String)null : (String)aValues[3];
            obj.eevent = (aValues[4] == DBNull.Value) ? (String)null : (String)aValues[4];
            obj.attribute = (aValues[5] == DBNull.Value) ? (String)null : (String)aValues[5];
		    return obj;
        }
        protected static void BindParams(Transaction aTran)    
        {            
            BindParam(aTran, "@eventmapping_id",      DbType.Int32 ,  0 );
            BindParam(aTran, "@application_id",      DbType.Int32 ,  0 );
            BindParam(aTran, "@dialog_",      DbType.String , 512 );
            BindParam(aTran, "@control_",      DbType.String , 512 );
            BindParam(aTran, "@event",      DbType.String , 512 );
            BindParam(aTran, "@attribute",      DbType.String , 512 );
        }
        
        
        protected override void Marshal(Transaction aTran)    
        {
              Marshal( aTran, 0, eventmapping_id );
              Marshal( aTran, 1, application_id );
              Marshal( aTran, 2, dialog_ );
              Marshal( aTran, 3, control_ );
              Marshal( aTran, 4, eevent );
              Marshal( aTran, 5, attribute );
        }
        
        /// <summary>
        /// Slot 4 is read into m_event, the field behind eevent. Since this writes fields directly,
        /// no SetProp call is made.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)   
        {
              Unmarshal( aTran, ref m_eventmapping_id, 0 );
              Unmarshal( aTran, ref m_application_id, 1 );
              Unmarshal( aTran, ref m_dialog_, 2 );
              Unmarshal( aTran, ref m_control_, 3 );
              Unmarshal( aTran, ref m_event, 4 );
              Unmarshal( aTran, ref m_attribute, 5 );
        }
        
        /// <summary>
        /// Replaces aTran.Cmd with a fresh command, loads the RetrieveAllSQL script and lets
        /// ExecuteAndConstructArray build the results.
        /// </summary>
        public static msi_eventmapping[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
	        aTran.Cmd.CommandType = CommandType.Text;
	        return ExecuteAndConstructArray(aTran);
        }
        
        
        #endregion        
   }
}
