/*
 * Turns rows from a shared file-association SQL query into fta_2012_view objects, with the query
 * scoped to the OS function snap_os_windows_server_2012. RetrieveCplFiles loads the query text
 * from a resource, fills its {APP_IDS} and {OS_FUNC} placeholders, and puts it on the
 * transaction's command. It then hands execution and result-array construction to the base view's
 * AsynchExecuteAndConstructArray. ObjectFactory maps a single row, and the row's columns must come
 * in the order it reads them.
 */
using BriveTor.ASM.DataLayer.BaseLayer;

//type: fta_2012_view, docType: simple
namespace BriveTor.ASM.Common.RuleModules.Shared
{
    public class fta_2012_view : View<fta_2012_view>
    {
        public System.Nullable<int> _application_id = default(System.Nullable<int>);
        public string _file_name;
        public string _file_path;
        public string _file_version;
        public string _requires_product;
        public string _manufacturer;
        public string _version;
        public string _path;
        public string _fileextension;

        public fta_2012_view()
        { }

        //Object Factory. Constructs object from primed data reader
        protected static fta_2012_view ObjectFactory(object[] aValues)
        {
            var obj = new fta_2012_view();
            int index = 0;

            // Columns are read by position: index starts at 0 for the application id, and each
            // ++index moves to the next column. File path is at 1, requires product at 2,
            // manufacturer at 3, version at 4, path at 5 and extension at 6, so each row needs at
            // least seven values. A DBNull in any column becomes null, not an empty string.
            obj._application_id = (aValues[index] != System.DBNull.Value) ? (int?)aValues[index] : (int?)null;
            obj._file_path = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._requires_product = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._manufacturer = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._version = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._path = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];
            obj._fileextension = (aValues[++index] == System.DBNull.Value) ? null : (string)aValues[index];


            return obj;
        }

        //deal with input parameters
        protected static void BindParams(Transaction aTran)
        {}

        protected override void Marshal(Transaction aTran)
        {}

        protected override void Unmarshal(Transaction aTran)
        {}


        public static fta_2012_view[] RetrieveCplFiles(Transaction tran, ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
            tran.CreateCommand();
            string queryCore = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.v_mw.fta_common.sql");
            // The caller's ApplicationIDs text is spliced into the SQL as-is, not bound as a
            // parameter, so it must already be in the form the query's {APP_IDS} slot expects.
            queryCore = queryCore.Replace("{APP_IDS}", caller.ApplicationIDs);
            string OSFunc = "snap_os_windows_server_2012";
            // This OS function name is the only thing that separates this query from the Windows 8
            // variant, which loads the same fta_common.sql resource.
            queryCore = queryCore.Replace("{OS_FUNC}", OSFunc);            
            tran.Cmd.CommandText = queryCore;
            tran.Cmd.CommandType = System.Data.CommandType.Text;
            // The caller's callback and poll interval are passed through, so the caller gets
            // progress notifications while the SQL runs.
            return AsynchExecuteAndConstructArray(tran, caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);

        }

    }
}
