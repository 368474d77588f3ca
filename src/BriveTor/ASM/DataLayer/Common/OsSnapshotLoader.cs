/*
 * Loads an XML snapshot of one operating system's files and registry into SQL Server. Go reads the
 * file twice: once to count nodes for progress scaling, then again to find or insert the matching
 * snap_os row and turn file and val elements into rows of two in-memory DataTables, tracking the
 * current directory, registry root and key as it goes. Protected registry keys are gathered in a
 * Hierarchy, and Roots_Visitor reduces them to their topmost entries in a third table. The three
 * tables are bulk-copied into freshly created bulk_* tables, merged by ProcessTables inside one
 * transaction, and then dropped. Cancellation is polled between stages through two
 * ManualResetEvents, and progress from 1 to 100 is raised through ReportProgressEvent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Xml;
using System.Data;
using System.Threading;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.Common
{
    #region OsSnapshotLoader 

    /// <summary>
    /// Instances are single-use: Go adds columns to the member DataTables each time it runs, so a
    /// second call on the same object would add columns whose names already exist and throw.
    /// </summary>
    public class OsSnapshotLoader
    {
        /// <summary>
        /// Selects which snap_os row Go looks for; None has no entry in os_ids, so passing it makes
        /// the os_ids lookup throw KeyNotFoundException once an os-snapshot element is read.
        /// </summary>
        public enum OSSnapshotVersion
        {
            None = 0,
            CLNT_Win8,
            SVR_2012,
            SVR_2008R2,
            SVR_2008,
            SVR_2003,
            SVR_2000,
            SVR_NT,
            CLNT_Win7,
            CLNT_Vista,
            CLNT_XP,
            CLNT_2000,
            CLNT_NT
        }

        /// <summary>
        /// Maps each version except None to the product name stored in snap_os and returned by
        /// GetOSProductName. SVR_2012 and CLNT_Win8 get the same version numbers in Go, so this
        /// name is what tells their rows apart.
        /// </summary>
        public static Dictionary<OSSnapshotVersion, string> os_ids = new Dictionary<OSSnapshotVersion, string>();

// snap_os

static OsSnapshotLoader()
{
// Dictionary.Add throws on a repeated key, so each enum member may appear only once here.
os_ids.Add(OSSnapshotVersion.SVR_2012, "Windows Server 2012 R2");
os_ids.Add(OSSnapshotVersion.CLNT_Win7, "Windows 7");
os_ids.Add(OSSnapshotVersion.CLNT_Win8, "Windows 8.1");
os_ids.Add(OSSnapshotVersion.CLNT_Vista, "Windows Vista");
os_ids.Add(OSSnapshotVersion.CLNT_XP, "Windows XP");
os_ids.Add(OSSnapshotVersion.CLNT_2000, "Microsoft Windows 2000");
os_ids.Add(OSSnapshotVersion.CLNT_NT, "Windows NT Workstation");
os_ids.Add(OSSnapshotVersion.SVR_2008R2, "Windows Server 2008 R2");
os_ids.Add(OSSnapshotVersion.SVR_2008, "Windows Server 2008");
os_ids.Add(OSSnapshotVersion.SVR_2003, "Windows Server 2003");
os_ids.Add(OSSnapshotVersion.SVR_2000, "Windows 2000 Advanced Server");
os_ids.Add(OSSnapshotVersion.SVR_NT, "Windows Server NT");
}
        /// <summary>
        /// Path of the snapshot XML; Go opens it twice, once to count nodes and once to load.
        /// </summary>
        private string _filename = null;
        /// <summary>
        /// _cancel is polled with WaitOne(0) so it never blocks; _cancelled is set by Go when it
        /// stops early. Either may be null.
        /// </summary>
        private ManualResetEvent _cancel = null;
        private ManualResetEvent _cancelled = null;
        private DBConfiguration _db_cfg;
        /// <summary>
        /// Only written into snap_os when a new OS row is inserted.
        /// </summary>
        private bool _is_system;
        private OSSnapshotVersion _version;

        /// <summary>
        /// Staging rows, one per file element, copied into bulk_os_dir_file.
        /// </summary>
        private DataTable _os_dir_file = new DataTable();
        /// <summary>
        /// Staging rows, one per val element, copied into bulk_os_root_key_value.
        /// </summary>
        private DataTable _os_root_key_value = new DataTable();
        /// <summary>
        /// Registry paths split on backslash; protected keys are stored during parsing and walked
        /// afterwards to find the topmost ones.
        /// </summary>
        private Hierarchy<bool> _reg_roots = new Hierarchy<bool>('\\');
        /// <summary>
        /// Topmost protected keys only, copied into bulk_os_protected_root.
        /// </summary>
        private DataTable _os_protected_root = new DataTable();
        /// <summary>
        /// _cnx is opened and closed around each database step rather than held open across them.
        /// </summary>
        private SqlConnectionStringBuilder _cnxstr = null;
        private SqlConnection _cnx = null;
        private SqlBulkCopy _bcp = null;
        /// <summary>
        /// Stays -1 until an os-snapshot element is read, so file or val rows that come before it
        /// carry -1.
        /// </summary>
        private int _os_id = -1;

        /// <summary>
        /// Turns SqlBulkCopy notifications into progress values counting up from a start value, one
        /// more per notification. With NotifyAfter set to a 25th of the row count, copying 10000
        /// rows notifies every 400 rows, 25 times, reporting 26 through 50 when started at 25.
        /// </summary>
        class BCPNotify
        {
            private int _min;
            private OsSnapshotLoader _loader;

            public BCPNotify( int min, OsSnapshotLoader loader )
            {
                _min = min;
                _loader = loader;
            }

            public void SqlRowsCopied(object sender, SqlRowsCopiedEventArgs e)
            {
                // _min is kept per instance, so each BCPNotify counts on its own.
                if (_loader.ReportProgressEvent != null)
                    _loader.ReportProgressEvent(++_min);
            }
        }

        /// <summary>
        /// Only stores the settings; no connection is built and the file is not opened until Go
        /// runs.
        /// </summary>
        public OsSnapshotLoader(DBConfiguration db_cfg, string filename, ManualResetEvent cancel, ManualResetEvent cancelled, OSSnapshotVersion version, bool is_system)
        {
            _db_cfg = db_cfg;
            _filename = filename;
            _cancel = cancel;
            _cancelled = cancelled;
            _version = version;
            _is_system = is_system;
        }

        /// <summary>
        /// Handlers run synchronously on the thread calling Go, including during bulk copies.
        /// </summary>
        public delegate void ReportProgress(int percent);

        public event ReportProgress ReportProgressEvent = null;

        /// <summary>
        /// Returns early when the file has no nodes or on cancellation. Exceptions from parsing,
        /// table creation and ProcessTables propagate, while exceptions inside the bulk-copy block
        /// are caught there.
        /// </summary>
        public void Go()
        {
            _cnxstr = new SqlConnectionStringBuilder();
            _cnxstr.DataSource = _db_cfg.ServerInstance;
            _cnxstr.InitialCatalog = _db_cfg.ASMDatabase;
            // ConnectTimeout is in seconds.
            _cnxstr.ConnectTimeout = 6000;
            // An empty or null SQLUser means Windows authentication; otherwise the SQL login and
            // password go into the string.
            _cnxstr.IntegratedSecurity = string.IsNullOrEmpty(_db_cfg.SQLUser);
            if (!_cnxstr.IntegratedSecurity)
            {
                _cnxstr.UserID = _db_cfg.SQLUser;
                _cnxstr.Password = _db_cfg.SQLPassword;
            }
            _cnx = new SqlConnection();
            _cnx.ConnectionString = _cnxstr.ToString();

            // Build the bulk tables

            _os_dir_file.Columns.Add(new DataColumn("os_id", typeof(System.Int32)));
            // The column order here must match bulk_os_dir_file in CreateTables, because
            // SqlBulkCopy without mappings matches columns by position.
            _os_dir_file.Columns.Add(new DataColumn("directory", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("parent", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("filename", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("size", typeof(System.Int32)));
            _os_dir_file.Columns.Add(new DataColumn("version", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("version_num", typeof(System.Int64)));
            _os_dir_file.Columns.Add(new DataColumn("md5", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("md5clk", typeof(System.Int32)));
            _os_dir_file.Columns.Add(new DataColumn("sha1", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("sha1clk", typeof(System.Int32)));
            _os_dir_file.Columns.Add(new DataColumn("is_protected", typeof(System.Int32)));

            // The order matches bulk_os_root_key_value; expanded_path is the root, key and value
            // name joined as in the val branch.
            _os_root_key_value.Columns.Add(new DataColumn("os_id", typeof(System.Int32)));
            _os_root_key_value.Columns.Add(new DataColumn("root", typeof(System.String)));
            _os_root_key_value.Columns.Add(new DataColumn("path", typeof(System.String)));
            _os_root_key_value.Columns.Add(new DataColumn("value", typeof(System.String)));
            _os_root_key_value.Columns.Add(new DataColumn("data", typeof(System.String)));
            _os_root_key_value.Columns.Add(new DataColumn("is_protected", typeof(System.Int32)));
            _os_root_key_value.Columns.Add(new DataColumn("is_access_denied", typeof(System.Int32)));
            _os_root_key_value.Columns.Add(new DataColumn("expanded_path", typeof(System.String)));

            _os_protected_root.Columns.Add(new DataColumn("os_id", typeof(System.Int32)));
            _os_protected_root.Columns.Add(new DataColumn("root", typeof(System.String)));
            _os_protected_root.Columns.Add(new DataColumn("path", typeof(System.String)));
            // Keying on root and path makes Rows.Add reject a second row for the same key with a
            // ConstraintException.
            _os_protected_root.PrimaryKey = new DataColumn[2] { _os_protected_root.Columns["root"], _os_protected_root.Columns["path"] };

            // Parser state: file and val elements take their directory, root and key from the most
            // recent directory, reg-root and key elements, so those elements must come before
            // their children in the XML.
            string curr_directory = null;
            string curr_reg_root = null;
            string curr_reg_key = null;
            bool curr_reg_key_prot = false;
            bool curr_reg_key_ad = false;

            // The first progress value; parsing covers up to 25, the bulk copies go above that,
            // and a full run ends with 100.
            if (ReportProgressEvent != null)
                ReportProgressEvent(1);

            // shortcut if no xml file
            int num_nodes = 0;
            // This pass only counts nodes, giving the progress formula its denominator.
            using (XmlTextReader reader = new XmlTextReader(_filename))
            {
                // A null resolver keeps the reader from fetching external resources such as DTDs.
                reader.XmlResolver = null;
                while (reader.Read())
                    num_nodes++;
                reader.Close();
            }
            // Nothing has touched the database yet, so returning here needs no cleanup.
            if (num_nodes == 0)
                return;

            // count the lines and other init stuff
            int node = 0;
            int percent = 0;
            // Starts at 1 because 1 has already been reported.
            int last_percent = 1;
            bool exists = false;

            // load the file
            using (XmlTextReader reader = new XmlTextReader(_filename))
            {
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // check for cancel
                    if (_cancel != null && _cancel.WaitOne(0,false))
                    {
                        // DropTables only drops tables that sysobjects lists, so it can run here
                        // even though CreateTables has not run yet.
                        DropTables();

                        if (_cancelled != null)
                            _cancelled.Set();
                        return;
                    }

                    // report progress
                    node++;
                    // Parse progress spans 0 to 25. With 1000 nodes, node 80 gives 80*25/1000 = 2,
                    // which is reported because it exceeds 1; nodes 81 to 119 also give 2 and are
                    // skipped.
                    percent = node * 25 / num_nodes;
                    if (percent > last_percent)
                    {
                        last_percent = percent;
                        if( ReportProgressEvent != null)
                            ReportProgressEvent(last_percent);
                    }

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // os-snapshot must come before any file or val element for their os_id to
                        // be set.
                        if (reader.Name.CompareTo("os-snapshot") == 0)
                        {
                            StringBuilder query = new StringBuilder();
                            // Looks for an existing snap_os row by product name and the four
                            // version fields; if none matches, @os_id comes back NULL.
                            query.Append("SELECT @os_id = [os_id] FROM [dbo].[snap_os]");
                            query.Append(" WHERE [product_name]=@product_name AND [major_version]=@major_ver AND [minor_version]=@minor_ver AND [build_number]=@build_num AND [csd_version]=@csd_version ");

                            using (SqlCommand os_qry_cmd = _cnx.CreateCommand())
                            {
                                os_qry_cmd.CommandText = query.ToString();

                                SqlParameter os_id_param = os_qry_cmd.CreateParameter();
                                os_id_param.ParameterName = "@os_id";
                                os_id_param.SqlDbType = SqlDbType.Int;
                                os_id_param.Direction = ParameterDirection.Output;
                                os_qry_cmd.Parameters.Add(os_id_param);

                                SqlParameter product_name_param = os_qry_cmd.Parameters.Add("@product_name", SqlDbType.NVarChar);
                                SqlParameter major_ver_param = os_qry_cmd.Parameters.Add("@major_ver", SqlDbType.Int);
                                SqlParameter minor_ver_param = os_qry_cmd.Parameters.Add("@minor_ver", SqlDbType.Int);
                                SqlParameter build_num_param = os_qry_cmd.Parameters.Add("@build_num", SqlDbType.Int);
                                SqlParameter csd_version_param = os_qry_cmd.Parameters.Add("@csd_version", SqlDbType.NVarChar);
                                // @is_system is bound here, but only the INSERT text below refers
                                // to it.
                                SqlParameter is_system_param = os_qry_cmd.Parameters.Add("@is_system", SqlDbType.Bit);
                                is_system_param.Value = _is_system;
                                // Throws KeyNotFoundException when _version is None.
                                product_name_param.Value = os_ids[_version];
                                // The version fields are fixed per member. SVR_2012 and CLNT_Win8
                                // match here except for product name, as do SVR_2000 with
                                // CLNT_2000 and SVR_NT with CLNT_NT.
                                switch (_version)
                                {
                                    case OSSnapshotVersion.SVR_2012:
                                        major_ver_param.Value = 6;
                                        minor_ver_param.Value = 3;
                                        build_num_param.Value = 9600;
                                        csd_version_param.Value = "";
                                        break;
                                    case OSSnapshotVersion.SVR_2008R2:
                                        major_ver_param.Value = 6;
                                        minor_ver_param.Value = 1;
                                        build_num_param.Value = 7600;
                                        csd_version_param.Value = "";
                                        break;
                                    case OSSnapshotVersion.SVR_2008:
                                        major_ver_param.Value = 6;
                                        minor_ver_param.Value = 0;
                                        build_num_param.Value = 6001;
                                        csd_version_param.Value = "";
                                        break;
                                    case OSSnapshotVersion.SVR_2003:
                                        major_ver_param.Value = 5;
                                        minor_ver_param.Value = 2;
                                        build_num_param.Value = 3790;
                                        csd_version_param.Value = "";
                                        break;
                                    case OSSnapshotVersion.SVR_2000:
                                        major_ver_param.Value = 5;
                                        minor_ver_param.Value = 0;
                                        build_num_param.Value = 2195;
                                        csd_version_param.Value = "";
                                        break;
                                    case OSSnapshotVersion.SVR_NT:
                                        major_ver_param.Value = 4;
                                        minor_ver_param.Value = 0;
                                        build_num_param.Value = 1381;
                                        csd_version_param.Value = "Service Pack 6a";
                                        break;
                                    case OSSnapshotVersion.CLNT_Win7:
                                        major_ver_param.Value = 6;
                                        minor_ver_param.Value = 1;
                                        build_num_param.Value = 7137;
                                        csd_version_param.Value = "";
                                        break;
                                    case OSSnapshotVersion.CLNT_Win8:
                                        major_ver_param.Value = 6;
                                        minor_ver_param.Value = 3;
                                        build_num_param.Value = 9600;
                                        csd_version_param.Value = "";
                                        break;
                                    case OSSnapshotVersion.CLNT_Vista:
                                        major_ver_param.Value = 6;
                                        minor_ver_param.Value = 0;
                                        build_num_param.Value = 6000;
                                        csd_version_param.Value = "";
                                        break;
                                    case OSSnapshotVersion.CLNT_XP:
                                        major_ver_param.Value = 5;
                                        minor_ver_param.Value = 1;
                                        build_num_param.Value = 2600;
                                        csd_version_param.Value = "Service Pack 2";
                                        break;
                                    case OSSnapshotVersion.CLNT_2000:
                                        major_ver_param.Value = 5;
                                        minor_ver_param.Value = 0;
                                        build_num_param.Value = 2195;
                                        csd_version_param.Value = "";
                                        break;
                                    case OSSnapshotVersion.CLNT_NT:
                                        major_ver_param.Value = 4;
                                        minor_ver_param.Value = 0;
                                        build_num_param.Value = 1381;
                                        csd_version_param.Value = "Service Pack 6a";
                                        break;
                                }

                                _cnx.Open();
                                os_qry_cmd.ExecuteNonQuery();
                                // DBNull means no row matched, so the OS is inserted with the same
                                // parameters and the new identity is read into @os_id.
                                if (os_qry_cmd.Parameters["@os_id"].Value == DBNull.Value)
                                {
                                    // this os is not known let's rock and roll
                                    query = new StringBuilder();
                                    query.AppendFormat("INSERT INTO [dbo].[snap_os]( [product_name], [major_version], [minor_version], [build_number], [csd_version]");
                                    query.AppendFormat(",[created], [modified], [is_system]");
                                    query.AppendFormat(" ) VALUES( @product_name, @major_ver, @minor_ver, @build_num, @csd_version");
                                    query.AppendFormat(", GETUTCDATE(), GETUTCDATE(), @is_system");
                                    query.AppendFormat(" )");

                                    // The INSERT and this SELECT run as one batch on the same
                                    // command, so @os_id is filled without a separate query.
                                    query.AppendFormat("SELECT @os_id = @@IDENTITY ");
                                    os_qry_cmd.CommandText = query.ToString();
                                    os_qry_cmd.ExecuteNonQuery();
                                }
                                else
                                    exists = true;
                                // exists marks a row that was already there, so that its modified
                                // time is refreshed after a full load.
                                _os_id = (int)os_qry_cmd.Parameters["@os_id"].Value;
                                _cnx.Close();
                            }
                        }
                        else if (reader.Name.CompareTo("directory") == 0)
                        {
                            // Sets the directory for the file elements that follow; a missing path
                            // attribute passes null to XmlToSql, which throws.
                            curr_directory = XmlToSql(reader["path"]);
                        }
                        else if (reader.Name.CompareTo("file") == 0)
                        {
                            DataRow new_row = _os_dir_file.NewRow();
                            new_row["os_id"] = _os_id;
                            new_row["directory"] = curr_directory;
                            // parent is everything before the last backslash: C:\Windows\System32
                            // gives C:\Windows, and a path with no backslash gives an empty
                            // string. A file before any directory element leaves curr_directory
                            // null, and this call throws.
                            int last_slash = curr_directory.LastIndexOf('\\');
                            new_row["parent"] = (last_slash == -1) ? "" : curr_directory.Substring(0, last_slash);
                            new_row["filename"] = XmlToSql(reader["name"]);
                            string size = reader["size"];
                            // A missing size stores DBNull; otherwise the attribute text goes into
                            // the Int32 column, which converts it.
                            if (size == null)
                                new_row["size"] = DBNull.Value;
                            else
                                new_row["size"] = size;
                            string ver = reader["version"];
                            // A missing version becomes an empty string before both the text and
                            // numeric columns are filled.
                            ver = (ver == null) ? "" : XmlToSql(ver);
                            new_row["version"] = ver;
                            new_row["version_num"] = BriveTor.ASM.Common.Version.ToLong(ver);
                            string md5 = reader["md5"];
                            new_row["md5"] = (md5 == null) ? "" : md5;
                            // md5clk and sha1clk always start at 0 here.
                            new_row["md5clk"] = "0";
                            string sha1 = reader["sha1"];
                            new_row["sha1"] = (sha1 == null) ? "" : sha1;
                            new_row["sha1clk"] = "0";
                            // Only the attribute's presence counts: any value, even an empty one,
                            // marks the file protected.
                            new_row["is_protected"] = (reader["protected"] == null) ? 0 : 1;
                            _os_dir_file.Rows.Add(new_row);
                        }
                        else if (reader.Name.CompareTo("reg-root") == 0)
                        {
                            // reg-root sets the root for later val elements; key then replaces the
                            // path and both flags, so a key never inherits flags from the previous
                            // one.
                            curr_reg_root = XmlToSql(reader["name"]);
                        }
                        else if (reader.Name.CompareTo("key") == 0)
                        {
                            curr_reg_key = XmlToSql(reader["path"]);
                            curr_reg_key_prot = (reader["protected"] == null) ? false : true;
                            curr_reg_key_ad = (reader["access-denied"] == null) ? false : true;
                        }
                        else if (reader.Name.CompareTo("val") == 0)
                        {
                            DataRow new_row = _os_root_key_value.NewRow();
                            new_row["os_id"] = _os_id;
                            new_row["root"] = curr_reg_root;
                            new_row["path"] = curr_reg_key;
                            // The value name is used unconverted here and in expanded_path, while
                            // data passes through XmlToSql.
                            new_row["value"] = reader["name"];
                            string data = reader["data"];
                            new_row["data"] = (data == null) ? "" : XmlToSql(data);
                            new_row["is_protected"] = (curr_reg_key_prot) ? 1 : 0;
                            new_row["is_access_denied"] = (curr_reg_key_ad) ? 1 : 0;
                            // expanded_path joins the root and key with one backslash and the
                            // value name with two: root R, key A\B and value V give R\A\B\\V.
                            StringBuilder exp_path = new StringBuilder();
                            exp_path.Append(curr_reg_root);
                            exp_path.Append(@"\");
                            exp_path.Append(curr_reg_key);
                            // The path is stored before the value name is appended, so _reg_roots
                            // receives root\key. A protected key with no val elements is never
                            // stored.
                            if (curr_reg_key_prot)
                                _reg_roots.Store(exp_path.ToString(), false, true);
                            exp_path.Append(@"\\");
                            exp_path.Append(reader["name"]);
                            new_row["expanded_path"] = exp_path.ToString();
                            _os_root_key_value.Rows.Add(new_row);
                        }
                    }
                }
                reader.Close();
            }

            // determine protected roots known to be protects
            _reg_roots.Walk(this.Roots_Visitor);

            // go for the dive
            if (_cancel != null && _cancel.WaitOne(0,false))
            {
                // The protected-root table is complete once the walk has run; cancelling here
                // drops any leftover bulk tables before returning.
                if (_cancelled != null)
                    _cancelled.Set();

                // drop the tables
                DropTables();

                return;
            }

            // CreateTables drops and re-creates the three bulk tables, so each run starts with
            // them empty.
            CreateTables();

            // Exceptions from opening and bulk copying are caught and discarded below, so
            // ProcessTables still runs on whatever rows reached the server. The finally closes the
            // connection on every path, including the cancel returns.
            try
            {
                _cnx.Open();
                if (_cancel != null && _cancel.WaitOne(0, false))
                {
                    if (_cancelled != null)
                        _cancelled.Set();

                    // drop the tables
                    DropTables();

                    return;
                }

                if (_cnx.State == ConnectionState.Open)
                {
                    int min;
                    // One SqlBulkCopy serves all three tables; destination, timeout and
                    // notification interval are set again before each WriteToServer.
                    _bcp = new SqlBulkCopy(_cnx);
                    min = 25;
                    _bcp.SqlRowsCopied += new SqlRowsCopiedEventHandler(new BCPNotify(min, this).SqlRowsCopied);
                    _bcp.DestinationTableName = "bulk_os_dir_file";
                    _bcp.BulkCopyTimeout = _db_cfg.BulkCopyTimeout;
                    // Aims for about 25 notifications, so progress climbs from 25 toward 50 during
                    // this copy; fewer than 25 rows make the interval 0.
                    _bcp.NotifyAfter = _os_dir_file.Rows.Count / 25;
                    _bcp.WriteToServer(_os_dir_file);
                    if (_cancel != null && _cancel.WaitOne(0, false))
                    {
                        if (_cancelled != null)
                            _cancelled.Set();

                        // drop the tables
                        DropTables();

                        return;
                    }

                    // Progress for the registry values counts up from 50; the handler added for
                    // the first table stays attached to the same object.
                    min = 50;
                    _bcp.SqlRowsCopied += new SqlRowsCopiedEventHandler(new BCPNotify(min, this).SqlRowsCopied);
                    _bcp.DestinationTableName = "bulk_os_root_key_value";
                    _bcp.BulkCopyTimeout = _db_cfg.BulkCopyTimeout;
                    _bcp.NotifyAfter = _os_root_key_value.Rows.Count / 25;
                    _bcp.WriteToServer(_os_root_key_value);
                    if (_cancel != null && _cancel.WaitOne(0, false))
                    {
                        if (_cancelled != null)
                            _cancelled.Set();

                        // drop the tables
                        DropTables();

                        return;
                    }

                    // The protected-root copy also starts its counter at 50.
                    min = 50;
                    _bcp.SqlRowsCopied += new SqlRowsCopiedEventHandler(new BCPNotify(min, this).SqlRowsCopied);
                    _bcp.DestinationTableName = "bulk_os_protected_root";
                    _bcp.BulkCopyTimeout = _db_cfg.BulkCopyTimeout;
                    _bcp.NotifyAfter = _os_protected_root.Rows.Count / 25;
                    _bcp.WriteToServer(_os_protected_root);
                    if (_cancel != null && _cancel.WaitOne(0, false))
                    {
                        if (_cancelled != null)
                            _cancelled.Set();

                        // drop the tables
                        DropTables();

                        return;
                    }
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                _cnx.Close();
            }

            // post-process these tables
            ProcessTables();

            // ProcessTables rethrows after rolling back, so a failure there leaves Go before the
            // tables below are dropped.
            if (_cancel != null && _cancel.WaitOne(0,false))
            {
                if (_cancelled != null)
                    _cancelled.Set();

                // drop the tables
                DropTables();

                return;
            }

            // drop the tables
            DropTables();

            // A row inserted in this run already got created and modified at insert time, so only
            // an existing row has its modified time refreshed.
            if (exists)
            {
                using (SqlCommand os_update_cmd = _cnx.CreateCommand())
                {
                    // _os_id is an int, so concatenating it gives a numeric literal.
                    string os_update_qry = "UPDATE [dbo].[snap_os]" + " SET [modified] = GETUTCDATE()" + " WHERE [os_id] = " + _os_id;

                    os_update_cmd.CommandText = os_update_qry.ToString();
                    try
                    {
                        _cnx.Open();
                        os_update_cmd.ExecuteNonQuery();
                    }
                    finally
                    {
                        _cnx.Close();
                    }
                }
            }

            // Reached only when the run was not cancelled.
            if (ReportProgressEvent != null)
                ReportProgressEvent(100);
        }

        /// <summary>
        /// Visitor for _reg_roots.Walk: a node whose data is true counts as a protected root, so
        /// its root and path go into _os_protected_root and the walk skips its descendants, leaving
        /// protected keys nested beneath it to that one ancestor row. Other nodes let the walk
        /// continue.
        /// </summary>
        public Hierarchy<bool>.WalkAction Roots_Visitor(string path, string label, bool data)
        {
            if (data)
            {
                // root protected
                DataRow prot_root_row = _os_protected_root.NewRow();
                // The root is the text before the first backslash and the path is everything
                // after: R\A\B gives R and A\B. A path with no backslash makes Substring throw.
                int sep = path.IndexOf('\\');
                string root = path.Substring(0, sep);
                string key = path.Substring(sep + 1);
                prot_root_row["os_id"] = _os_id;
                prot_root_row["root"] = root;
                prot_root_row["path"] = key;
                // A root and path pair that is already present throws ConstraintException because
                // of the table's primary key.
                _os_protected_root.Rows.Add(prot_root_row);
                return Hierarchy<bool>.WalkAction.DO_NOT_GO_BELOW;
            }
            else
                return Hierarchy<bool>.WalkAction.CONTINUE;
        }

        /// <summary>
        /// Needs _cnx to have been built by Go first.
        /// </summary>
        public void CreateTables()
        {
            // drop the tables if they exist
            DropTables();

            // create the tables
            try
            {
                _cnx.Open();
                SqlCommand cmd = _cnx.CreateCommand();
                // The columns and their order match _os_dir_file for position-based bulk copy.
                // Size, version_num and the clk columns are BIGINT here, while the staging columns
                // are Int32 or Int64.
                cmd.CommandText = "CREATE TABLE bulk_os_dir_file ( os_id INT NOT NULL, directory NVARCHAR(512) NOT NULL, parent NVARCHAR(512), filename NVARCHAR(512) NOT NULL, size BIGINT NULL, version NVARCHAR(128) NULL, version_num BIGINT NULL, md5 NVARCHAR(64) NULL, md5clk BIGINT NULL, sha1 NVARCHAR(64) NULL, sha1clk BIGINT NULL, is_protected BIT NULL )";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "CREATE TABLE bulk_os_root_key_value ( os_id INT NOT NULL, root NVARCHAR(512) NOT NULL, path NVARCHAR(512) NOT NULL, value NVARCHAR(512) NULL, data NTEXT NULL, is_protected BIT NULL, is_access_denied BIT NULL, expanded_path NVARCHAR(1024) NOT NULL )";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "CREATE TABLE bulk_os_protected_root ( os_id INT NOT NULL, root NVARCHAR(512) NOT NULL, path NVARCHAR(512) NOT NULL )";
                cmd.ExecuteNonQuery();
            }
            finally
            {
                _cnx.Close();
            }

        }

        /// <summary>
        /// Returns the merge script embedded as a resource; it holds the placeholder [%os_id%] that
        /// ProcessTables replaces.
        /// </summary>
        public static string GetProcessTablesSQL()
        {
            return Resource.GetStringResource("BriveTor.ASM.DataLayer.Common.process_bulk.sql");
        }

        /// <summary>
        /// Runs three batches in one transaction: remove the ep_hash column with its index and
        /// default constraint, run the merge script for this _os_id, then add ep_hash and its index
        /// back. Any failure rolls back all three and is rethrown, and the connection is closed in
        /// every case.
        /// </summary>
        public void ProcessTables()
        {
            string sql = GetProcessTablesSQL();

            SqlCommand cmd = _cnx.CreateCommand();
            try
            {
                _cnx.Open();
                cmd.Transaction = _cnx.BeginTransaction();
                cmd.CommandTimeout = _db_cfg.BulkCopyTimeout;
                // The default constraint's name is looked up by pattern in sysobjects and dropped
                // through dynamic SQL, because the column cannot be dropped while it is bound.
                cmd.CommandText = 
@"IF EXISTS( SELECT * FROM sysindexes WHERE NAME = 'snap_os_regroot_regkey_regvalue_ep_hash_ix' )
                                        BEGIN
                                            DROP INDEX [dbo].[snap_os_regroot_regkey_regvalue].[snap_os_regroot_regkey_regvalue_ep_hash_ix]
                                        END

                                        -- drop the default(0) constraint ... I don't know it's name though ...
                                        DECLARE @default varchar(100)
                                        select @default = name from sysobjects where parent_obj = object_id( 'snap_os_regroot_regkey_regvalue' ) AND name like 'DF__snap_os_r__ep_ha__%' AND OBJECTPROPERTY( id, 'IsConstraint' ) = 1
                                        DECLARE @drop varchar(100)
                                        SET @drop = 'ALTER TABLE [dbo].[snap_os_regroot_regkey_regvalue] DROP CONSTRAINT [' + @default + ']'
                                        EXEC (@drop)

                                        -- drop the column
                                        ALTER TABLE [dbo].[snap_os_regroot_regkey_regvalue] DROP COLUMN ep_hash";
                cmd.ExecuteNonQuery();

                // The placeholder is replaced as text with the integer id, so [%os_id%] becomes 7
                // when _os_id is 7.
                cmd.CommandText = sql.Replace("[%os_id%]", _os_id.ToString());
                cmd.ExecuteNonQuery();

                // ep_hash is a persisted MD5 of the lowercased expanded_path, with '#' standing in
                // for NULL, so the index serves lookups whatever the letter case. ARITHABORT must
                // be ON to build an index on a persisted computed column.
                cmd.CommandText = @"SET ARITHABORT ON
	                                    ALTER TABLE [dbo].[snap_os_regroot_regkey_regvalue]	ADD [ep_hash]  AS CAST(HashBytes('MD5', LOWER(ISNULL([expanded_path], '#'))) AS VARBINARY(16) ) PERSISTED  NOT NULL 
                                        CREATE NONCLUSTERED INDEX [snap_os_regroot_regkey_regvalue_ep_hash_ix] ON [dbo].[snap_os_regroot_regkey_regvalue]( [ep_hash] )";
                cmd.ExecuteNonQuery();

                cmd.Transaction.Commit();
            }
            catch (System.Exception)
            {
                // BeginTransaction runs right after Open, so Transaction is null only if opening
                // the connection or starting the transaction failed.
                if (cmd.Transaction != null)
                    cmd.Transaction.Rollback();
                throw;
            }
            finally
            {
                _cnx.Close();
            }

        }

        /// <summary>
        /// Drops each bulk table only if sysobjects lists it, so it may run before the tables
        /// exist. It opens and closes _cnx itself, so _cnx has to be closed when it is called.
        /// </summary>
        public void DropTables()
        {
            try
            {
                _cnx.Open();
                SqlCommand cmd = _cnx.CreateCommand();
                cmd.CommandText = "IF EXISTS( SELECT TOP 1 * FROM sysobjects WHERE name = 'bulk_os_dir_file' ) BEGIN DROP TABLE [dbo].[bulk_os_dir_file] END";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "IF EXISTS( SELECT TOP 1 * FROM sysobjects WHERE name = 'bulk_os_root_key_value' ) BEGIN DROP TABLE [dbo].[bulk_os_root_key_value] END";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "IF EXISTS( SELECT TOP 1 * FROM sysobjects WHERE name = 'bulk_os_protected_root' ) BEGIN DROP TABLE [dbo].[bulk_os_protected_root] END";
                cmd.ExecuteNonQuery();
            }
            finally
            {
                _cnx.Close();
            }
        }

        /// <summary>
        /// Undoes the entity escapes in snapshot text: &amp;lt; and &amp;gt; become angle brackets,
        /// &amp;apos; and &amp;sqlapos; both become two single quotes, and &amp;amp; is replaced
        /// last, so &amp;amp;lt; ends as &amp;lt; rather than &lt;. A null input throws
        /// NullReferenceException.
        /// </summary>
        internal static string XmlToSql(string xml)
        {
            string ret;

            ret = xml.Replace("&lt;", "<");
            ret = ret.Replace("&gt;", ">");
            ret = ret.Replace("&apos;", "''");
            ret = ret.Replace("&sqlapos;", "''");
            ret = ret.Replace("&amp;", "&");

            return ret;
        }

        /// <summary>
        /// Maps version numbers to an os_ids product name; only major_ver, minor_ver and
        /// product_type decide, and build_num and csd_ver are not read. A product_type of exactly 1
        /// picks the client name and any value with bit 2 set picks the server name, so 6.1 with
        /// type 1 gives Windows 7 and with type 3 Windows Server 2008 R2. Unlisted combinations
        /// return null.
        /// </summary>
        public static string GetOSProductName(uint major_ver, uint minor_ver, uint build_num, string csd_ver, uint product_type)
        {
            string name = null;

            switch (major_ver)
            {
                case 6:
                    switch (minor_ver)
                    {
                        case 0:
                            if (product_type == 1)
                                name = os_ids[OSSnapshotVersion.CLNT_Vista];
                            else if ((product_type & 2) != 0)
                                name = os_ids[OSSnapshotVersion.SVR_2008];
                            break;
                        case 1:
                            if (product_type == 1)
                                name = os_ids[OSSnapshotVersion.CLNT_Win7];
                            else if ((product_type & 2) != 0)
                                name = os_ids[OSSnapshotVersion.SVR_2008R2];
                            break;
                        case 3:
                            if (product_type == 1)
                                name = os_ids[OSSnapshotVersion.CLNT_Win8];
                            else if ((product_type & 2) != 0)
                                name = os_ids[OSSnapshotVersion.SVR_2012];
                            break;
                    }
                    break;
                case 5:
                    switch (minor_ver)
                    {
                        case 0:
                            // The server test comes first here, but since 1 has no bit 2 the
                            // outcome matches the other branches: 3 gives the server name and 1
                            // the client name.
                            if ((product_type & 2) != 0)
                                name = os_ids[OSSnapshotVersion.SVR_2000];
                            else if (product_type == 1)
                                name = os_ids[OSSnapshotVersion.CLNT_2000];
                            break;
                        case 1:
                            // 5.1 maps to XP whatever the product type.
                            name = os_ids[OSSnapshotVersion.CLNT_XP];
                            break;
                        case 2:
                            if ((product_type & 2) != 0)
                                name = os_ids[OSSnapshotVersion.SVR_2003];
                            else if (product_type == 1)
                                break;
                            break;
                    }
                    break;
                // Major version 4 does not look at minor_ver.
                case 4:
                    if (product_type == 1)
                        name = os_ids[OSSnapshotVersion.CLNT_NT];
                    else if ((product_type & 2) != 0)
                        name = os_ids[OSSnapshotVersion.SVR_NT];
                    break;
            }

            return name;
        }
    }

    #endregion
}
