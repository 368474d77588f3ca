/*
 * Loads the rpc_i001 SQL resource, inserts the report caller's application IDs, and runs it to
 * build one rpc_i001_view per result row. The command is created on the transaction, given the
 * text, and executed through the base View's asynchronous array method with the caller's callback
 * and poll interval. ObjectFactory reads application ID, file name, path, version and import from
 * positions 0 to 4 of each row. The binding and marshalling hooks do nothing.
 */
namespace BriveTor.ASM.Common.RuleModules.Shared
{
    using System;
    using System.Data;
    
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    


    public class rpc_i001_view : View<rpc_i001_view>
    {
        #region members

        public int? _application_id = null;
        public string _file_name;
        public string _file_path;
        public string _file_version;
        public string _uses_import;
        public string _target_path;
        public string _target_version;
        public string _middleware_group;
        public string _middleware_product;
        public string _middleware_manufacturer;
        public string _middleware_version;
        #endregion	
        #region constructors
        
        public rpc_i001_view()	
        {	
        }
        
        #endregion

        #region marshalling

        protected static rpc_i001_view ObjectFactory(object[] aValues)
        {
            rpc_i001_view obj = new rpc_i001_view();
        
            int idx = 0;
        
            // Index 0 maps DBNull to null. Any other value must be a boxed int, because a
            // different numeric type fails the unboxing cast.
            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            // ++idx moves ahead before each read, so positions 1 to 4 fill file name, path,
            // version and uses import. Fewer than five values throws IndexOutOfRangeException.
            obj._file_name = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._file_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._file_version = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._uses_import = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];

            return obj;
        }

        /// <summary>
        /// Binds nothing, because the ID list is part of the SQL text.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
        }

        #endregion				

        #region validation

        protected override void Marshal(Transaction aTran)
        {
        }

        protected override void Unmarshal(Transaction aTran)
        {
        }

        #endregion
        #region private methods
        #endregion

        #region public methods
        public static rpc_i001_view[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
        {
            // A command has to be created on the transaction before tran.Cmd is configured below.
            tran.CreateCommand();
          
            string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.v_mw.rpc_i001.sql");
            // Replaces all {APP_IDS} occurrences. A null ApplicationIDs removes the placeholder.
            strSQL = strSQL.Replace("{APP_IDS}", caller.ApplicationIDs);

            tran.Cmd.CommandText = strSQL;
            tran.Cmd.CommandType = CommandType.Text;

            // Runs asynchronously with the caller's polling settings and returns the rows as an
            // array.
            return rpc_i001_view.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }
        #endregion
    }
}
