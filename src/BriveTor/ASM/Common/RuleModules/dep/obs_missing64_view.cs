/*
 * Runs the shared obs_missing_view SQL resource with {IS64} set to "1" and builds one
 * obs_missing64_view per result row. An instance is created with an environment and a target OS
 * function number, and Retrieve writes these, plus the caller's application IDs, into the SQL
 * placeholders before the base View's asynchronous array execution runs it. ObjectFactory uses the
 * private constructor and reads each row's eight values by position. The non-64 view uses the same
 * SQL resource and differs only in the {IS64} value.
 */
#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.dep
{
    using System;
    using System.Data;
    
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    
    public class obs_missing64_view : View<obs_missing64_view>
    {
        #region members

        private string _environment;
        /// <summary>
        /// Target OS function number, written into {TO_OS_FUNC} as decimal text.
        /// </summary>
        private int _to_func;

        public int? _application_id = null;
        public string _filename;         
        public string _target_path;
        public string _version;          
        /// <summary>
        /// Set from column 4, which must be a boxed long when not DBNull.
        /// </summary>
        public long? _version_number = null;   
        public string _imported_filename; 
        public string _imported_function;
        public string _desc;
        #endregion	
        #region constructors
        
        public obs_missing64_view(string environment, string to_func)
        {				
            _environment = environment;
            // int.TryParse leaves _to_func at 0 when parsing fails. For example, "abc" or null
            // gives 0, so the query is built with {TO_OS_FUNC} replaced by "0" rather than
            // throwing.
            int.TryParse(to_func, out _to_func);
        }
        public obs_missing64_view(string environment, int to_func)
        {		
            _environment = environment;
            _to_func = to_func;
        }

        /// <summary>
        /// Only ObjectFactory uses this constructor, so result rows have a null environment and a
        /// _to_func of 0.
        /// </summary>
        private obs_missing64_view()	
        {	
        }
        
        #endregion

        #region marshalling

        protected static obs_missing64_view ObjectFactory(object[] aValues)
        {
            obs_missing64_view obj = new obs_missing64_view();
        
            int idx = 0;
        
            // Column 0 is the nullable application ID. A non-null value must be a boxed int.
            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            // ++idx advances before each read: 1 filename, 2 target path, 3 version, 4 version
            // number, 5 imported filename, 6 imported function, 7 desc. A row with fewer than
            // eight values throws IndexOutOfRangeException.
            obj._filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._target_path = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._version = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._version_number = aValues[++idx] == DBNull.Value ? null : (long?)((long)aValues[idx]);
            obj._imported_filename = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._imported_function = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
            obj._desc = aValues[++idx] == DBNull.Value ? null : (string)aValues[idx];
        
            return obj;
        }

        /// <summary>
        /// Adds no parameters, because every input is substituted into the text.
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
        /// <summary>
        /// Uses this instance's environment and target function, and returns newly built row
        /// objects.
        /// </summary>
        public obs_missing64_view[] Retrieve(Transaction tran, ReportDataGenerator caller)
        {
            tran.CreateCommand();

            string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.missing.obs_missing_view.sql");
            // A null environment makes Replace remove the placeholder.
            strSQL = strSQL.Replace("{ENVIRONMENT}", _environment);
            strSQL = strSQL.Replace("{TO_OS_FUNC}", _to_func.ToString());
            strSQL = strSQL.Replace("{APP_IDS}", caller.ApplicationIDs);
            // "1" selects the 64-bit variant of the shared query.
            strSQL = strSQL.Replace("{IS64}", "1");

            tran.Cmd.CommandText = strSQL;
            tran.Cmd.CommandType = CommandType.Text;

            // Executes with the caller's callback and poll interval and returns the rows as an
            // array.
            return obs_missing64_view.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }
        #endregion
    }
}
