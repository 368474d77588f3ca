/*
 * Maps rows of the [dbo].[msi_duplicatefile] table to msi_duplicatefile objects and back. The
 * static constructor sets the script ids used to look up SQL text through SqlScripts, as
 * RetrieveAll does with RetrieveAllSQL. Rows come in through ObjectFactory, which reads a row's
 * values by position, or through Unmarshal, which copies values back into the backing fields.
 * Outgoing values go through BindParams and Marshal. All four use the same slot order, 0 to 6.
 * Hash gives one checksum string for the whole table.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
   using System;
   using System.Data;
   using BriveTor.ASM.DataLayer.BaseLayer;
   using BriveTor.ASM.Common;
   using BriveTor.ASM.DataLayer.Common;
   
   /// <summary>
   /// Duplicatefile Entity.
   /// </summary>
   [Serializable]
   public partial class msi_duplicatefile : Entity<msi_duplicatefile>
   {
     
      #region SQL Methods
      
		/// <summary>
		/// Runs once, before any static member is first used, so RetrieveAll and Hash always see
		/// these ids set. Each id is a key passed to SqlScripts.GetSqlScript together with
		/// Namespace.
		/// </summary>
		static msi_duplicatefile()
		{
		    Namespace   = SqlScripts.BriveTorNamespace;

			CreateSQL          = 12648705;
            RetrieveSQL        = 12648961;
            RetrieveAllSQL     = 12649217;
            RetrieveByValAndSQL= 12649218;
            RetrieveByValOrSQL = 12649219;
            UpdateSQL          = 12649473;
            DeleteSQL          = 12649729;
		
		}  
		
		/// <summary>
		/// Returns a fingerprint of the whole table as text. It takes each row's BINARY_CHECKSUM,
		/// widens it to bigint, multiplies it by 0x10000 and averages the results. On an empty
		/// table AVG yields NULL, and that comes back as the string "null" rather than a null
		/// reference. The nolock hint lets the read go ahead without waiting on locks held by other
		/// transactions.
		/// </summary>
		public static String Hash( Transaction aTran )
		{
		    // The lines below configure aTran.Cmd, so this call must leave a usable command there.
		    aTran.CreateCommand();
		    String sql =  "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_duplicatefile] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			return ( DBNull.Value == obj ) ? "null" : (string)obj;
		}
		
        /// <summary>
        /// Builds an entity from one row's values in column order, so the positions must match
        /// BindParams, Marshal and Unmarshal. Slots 0 and 1 are unboxed directly, so a DBNull there
        /// throws InvalidCastException, while the string slots turn DBNull into null. Each value is
        /// set through its property setter, so SetProp runs for every column.
        /// </summary>
        protected static msi_duplicatefile ObjectFactory( object[] aValues )
        {
		msi_duplicatefile obj = new msi_duplicatefile();  
            obj.duplicatefile_id = (Int32)aValues[0];
            obj.application_id = (int)aValues[1];
            obj.filekey = (aValues[2] == DBNull.Value) ? (String)null : (String)aValues[2];
            obj.component_ = (aValues[3] == DBNull.Value) ? (String)null : (String)aValues[3];
            obj.file_ = (aValues[4] == DBNull.Value) ? (String)null : (String)aValues[4];
            obj.destname = (aValues[5] == DBNull.Value) ? (String)null : (String)aValues[5];
            obj.destfolder = (aValues[6] == DBNull.Value) ? (String)null : (String)aValues[6];
		    return obj;
        }
        
        /// <summary>
        /// Declares the seven parameters in slot order. The integers pass size 0 and the strings
        /// pass 512, except destname, which passes 1024.
        /// </summary>
        protected static void BindParams(Transaction aTran)    
        {            
            BindParam(aTran, "@duplicatefile_id",      DbType.Int32 ,  0 );
            BindParam(aTran, "@application_id",      DbType.Int32 ,  0 );
            BindParam(aTran, "@filekey",      DbType.String , 512 );
            BindParam(aTran, "@component_",      DbType.String , 512 );
            BindParam(aTran, "@file_",      DbType.String , 512 );
            BindParam(aTran, "@destname",      DbType.String , 1024 );
            BindParam(aTran, "@destfolder",      DbType.String , 512 );
        }
        
        
        /// <summary>
        /// Sends the current property values out by slot index, which must stay in step with the
        /// parameter order in BindParams.
        /// </summary>
        protected override void Marshal(Transaction aTran)    
        {
              Marshal( aTran, 0, duplicatefile_id );
              Marshal( aTran, 1, application_id );
              Marshal( aTran, 2, filekey );
              Marshal( aTran, 3, component_ );
              Marshal( aTran, 4, file_ );
              Marshal( aTran, 5, destname );
              Marshal( aTran, 6, destfolder );
        }
        
        /// <summary>
        /// Writes straight into the m_ fields by reference, so unlike ObjectFactory it bypasses the
        /// setters and SetProp is not called.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)   
        {
              Unmarshal( aTran, ref m_duplicatefile_id, 0 );
              Unmarshal( aTran, ref m_application_id, 1 );
              Unmarshal( aTran, ref m_filekey, 2 );
              Unmarshal( aTran, ref m_component_, 3 );
              Unmarshal( aTran, ref m_file_, 4 );
              Unmarshal( aTran, ref m_destname, 5 );
              Unmarshal( aTran, ref m_destfolder, 6 );
        }
        
        /// <summary>
        /// Replaces any command already on the transaction with a fresh one from its
        /// ProviderFactory. It then loads the script registered under RetrieveAllSQL and lets
        /// ExecuteAndConstructArray run it and build the array.
        /// </summary>
        public static msi_duplicatefile[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
	        aTran.Cmd.CommandType = CommandType.Text;
	        return ExecuteAndConstructArray(aTran);
        }
        
        
        #endregion        
   }
}
