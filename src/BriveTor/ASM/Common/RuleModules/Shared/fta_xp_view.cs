/*
 * Runs a file query for the report caller's application IDs and builds one fta_xp_view per result
 * row. It uses the same fta_common SQL resource as the Windows 7 view but sets {OS_FUNC} to
 * "snap_os_windows_xp", then hands the finished text to the base View's asynchronous array
 * execution. ObjectFactory maps a row's values by position, so any change to the query's column
 * list must be matched there. Parameter binding and marshalling do nothing, because the inputs go
 * into the SQL text.
 */
#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.Shared
{
    using System;
    using System.Data;
    
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    
    public class fta_xp_view : View<fta_xp_view>
    {
        #region members

        public string _file_name;
        public string _file_path;
        public string _file_version;
        public string _requires_product;
        public string _manufacturer;
        public string _version;
        public string _path;
        public string _fileextension;

        public int? _application_id = null;

        #endregion	
        #region constructors
        
        public fta_xp_view()	
        {	
        }
        
        #endregion

        #region marshalling

        protected static fta_xp_view ObjectFactory(object[] aValues)
        {
            fta_xp_view obj = new fta_xp_view();
        
            int idx = 0;
        
            // Position 0 is the application ID. A non-null value must be a boxed int, or the
            // unboxing cast throws InvalidCastException.
            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            // Pre-increment gives positions 1 through 6, in the order file path, requires product,
            // manufacturer, version, path, extension. For example, index 4 lands in _version.
            obj._file_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._requires_product = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._manufacturer = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._version = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._fileextension = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
        
            return obj;
        }

        /// <summary>
        /// Has an empty body, so the command carries no bound parameters.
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

        public static fta_xp_view[] RetrieveCplFiles(Transaction tran, ReportDataGenerator caller)
        {
            // The command must exist on the transaction before CommandText and CommandType are
            // assigned below.
            tran.CreateCommand();

            string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.v_mw.fta_common.sql");
            strSQL = strSQL.Replace("{APP_IDS}", caller.ApplicationIDs);
            // This value is what distinguishes the XP query from the Windows 7 one built from the
            // same SQL text.
            strSQL = strSQL.Replace("{OS_FUNC}", "snap_os_windows_xp");

            tran.Cmd.CommandText = strSQL;
            tran.Cmd.CommandType = CommandType.Text;

            // Executes asynchronously, reporting through the caller's callback at its poll
            // interval, and returns the constructed rows.
            return fta_xp_view.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }
        #endregion
    }
}
