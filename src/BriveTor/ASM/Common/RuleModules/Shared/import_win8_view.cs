/*
 * Turns rows from the shared import-dependency SQL query into import_win8_view objects, with the
 * query scoped to the OS function snap_os_windows_8. Each object pairs an application file with a
 * file it uses, that target's path and version, and the owning group and product. RetrieveCplFiles
 * loads the import_common.sql resource, fills in the application ids and the OS function name, and
 * sets the command text. Execution and array construction are left to the base view's
 * AsynchExecuteAndConstructArray. ObjectFactory maps a single row, and the row's column order must
 * match the order it reads.
 */
using BriveTor.ASM.DataLayer.BaseLayer;

//type: import_win8_view, docType: simple
namespace BriveTor.ASM.Common.RuleModules.Shared
{
    public class import_win8_view : View<import_win8_view>
    {
        public System.Nullable<int> _applicationId = default(System.Nullable<int>);
        public string _applicationfilename;
        public string _filepath;
        public string _fileversion;
        public string _usingfilename;
        public string _targetpath;
        public string _targetversion;
        public string _groupname;
        public string _productname;
        public string _manufacturer;
        public string _productversion;


        public import_win8_view()
        { }

        //Object Factory. Constructs object from primed data reader
        protected static import_win8_view ObjectFactory(object[] aValues)
        {
            var obj = new import_win8_view();
            int index = 0;
            // Values are read by position with a pre-incremented index. Application id is at 0 and
            // product version at 10, with application file name, file path, file version, using
            // file name, target path, target version, group name, product name and manufacturer
            // between them. That is eleven values in all. DBNull maps to null for every field.
            obj._applicationId = (aValues[index] != System.DBNull.Value) ? (int?)aValues[index] : (int?)null;
            obj._applicationfilename = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._filepath = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._fileversion = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._usingfilename = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._targetpath = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._targetversion = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._groupname = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._productname = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._manufacturer = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._productversion = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];


            return obj;
        }

        //deal with input parameters
        protected static void BindParams(Transaction aTran)
        {            
        }

        protected override void Marshal(Transaction aTran)
        {}

        protected override void Unmarshal(Transaction aTran)
        {}


        public static import_win8_view[] RetrieveCplFiles(Transaction tran, ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
            tran.CreateCommand();
            string queryCore = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.v_mw.import_common.sql");
            // The ApplicationIDs string is substituted straight into the SQL text, so its format
            // must suit the {APP_IDS} slot in import_common.sql.
            queryCore = queryCore.Replace("{APP_IDS}", caller.ApplicationIDs);
            // This name is what makes the shared import query return Windows 8 results instead of
            // Server 2012 results.
            string OSFunc = "snap_os_windows_8";
            queryCore = queryCore.Replace("{OS_FUNC}", OSFunc);
            tran.Cmd.CommandText = queryCore;
            tran.Cmd.CommandType = System.Data.CommandType.Text;
            // Forwarding the caller's callback and poll interval lets the caller observe progress
            // while the query runs.
            return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }

    }
}
