/*
 * Runs the dep_delta_api_view SQL resource for one environment and a pair of image IDs and builds
 * one dep_delta_api_view per result row. An instance is first built with the environment and the
 * pre- and post-image IDs, and its Retrieve method writes these, plus the caller's application
 * IDs, into the SQL placeholders before handing the command to the base View's asynchronous array
 * execution. ObjectFactory uses the private constructor, so the row objects it returns carry no
 * environment and zero image IDs. Binding and marshalling hooks are empty.
 */
#pragma warning disable 1591

namespace BriveTor.ASM.Common.RuleModules.dep
{
    using System;
    using System.Data;
    
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    
    public class dep_delta_api_view : View<dep_delta_api_view>
    {
        #region members

        /// <summary>
        /// Query inputs that Retrieve substitutes into the SQL text. They are set only by the
        /// public constructors.
        /// </summary>
        private string _environment;
        private int _preImageID;
        private int _postImageID;

        public int? _application_id = null;
        public string _filename;         
        public string _target_path;
        public string _version;          
        /// <summary>
        /// Filled from column 4 when that value is a boxed long. A different numeric type fails the
        /// unboxing cast.
        /// </summary>
        public long? _version_number = null;   
        public string _imported_filename; 
        public string _imported_function;
        public string _desc;
        #endregion	
        #region constructors
        
        public dep_delta_api_view(string environment, int preImageID, int postImageID)
        {				
            _environment = environment;
            _preImageID = preImageID;
            _postImageID = postImageID;
        }
        /// <summary>
        /// Convert.ToInt32 turns a null string into 0 and throws FormatException on non-numeric
        /// text. For example, "12" and "15" store 12 and 15.
        /// </summary>
        public dep_delta_api_view(string environment, string preImageID, string postImageID)
        {		
            _environment = environment;
            _preImageID = Convert.ToInt32(preImageID);
            _postImageID = Convert.ToInt32(postImageID);
        }

        /// <summary>
        /// Used by ObjectFactory for result rows, which need no query inputs.
        /// </summary>
        private dep_delta_api_view()	
        {	
        }
        
        #endregion

        #region marshalling

        protected static dep_delta_api_view ObjectFactory(object[] aValues)
        {
            dep_delta_api_view obj = new dep_delta_api_view();
        
            int idx = 0;
        
            // Index 0 maps DBNull to null. Any other value must be a boxed int.
            obj._application_id = aValues[idx] == DBNull.Value ? null : (int?)((int)aValues[idx]);
            // Pre-increment gives 1 filename, 2 target path, 3 version, 4 version number, 5
            // imported filename, 6 imported function, 7 desc. A row must hold at least eight
            // values.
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
        /// Empty, because every input goes into the SQL text.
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
        /// This is an instance method because the environment and image IDs come from the
        /// constructor. The array it returns holds new row objects, not this instance.
        /// </summary>
        public dep_delta_api_view[] Retrieve(Transaction tran, ReportDataGenerator caller)
        {
            tran.CreateCommand();

            // {APP_IDS} - passed in
            string strSQL = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.dep.dep_delta_api_view.sql");
            // If _environment is null, string.Replace deletes the placeholder instead of inserting
            // a value.
            strSQL = strSQL.Replace("{ENVIRONMENT}", _environment);
            // The IDs go in as decimal text. For example, pre-image 12 and post-image 15 become
            // "12" in {FROM_OS_FUNC} and "15" in {TO_OS_FUNC}.
            strSQL = strSQL.Replace("{FROM_OS_FUNC}", _preImageID.ToString());
            strSQL = strSQL.Replace("{TO_OS_FUNC}", _postImageID.ToString());
            strSQL = strSQL.Replace("{APP_IDS}", caller.ApplicationIDs);

            tran.Cmd.CommandText = strSQL;
            tran.Cmd.CommandType = CommandType.Text;

            // Runs asynchronously using the caller's callback and poll interval and returns the
            // constructed rows.
            return dep_delta_api_view.AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }
        #endregion
    }
}
