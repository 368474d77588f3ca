using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Xml;

using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.BusinessLogic
{
    // Reads an OS snapshot (os-snapshot > directory > file, reg-root > key > val) into the tables
    // OsSnapshotLoader bulk copies into the database; os_id is left for the loader to set.
    public class OSSnapshotParser
    {
        /// <summary>
        /// When _filename is null or empty the snapshot is read from _xml instead, as Perform
        /// shows.
        /// </summary>
        private string _filename;
        private Stream _xml;
        private bool _is_system;

        /// <summary>
        /// os_id stays null in every row this class adds to these three tables.
        /// </summary>
        private DataTable _os_dir_file = new DataTable();
        private DataTable _os_root_key_value = new DataTable();
        private DataTable _os_protected_root = new DataTable();
        /// <summary>
        /// Holds the root\path of each protected key seen while reading; it is walked at the end of
        /// Perform to fill _os_protected_root.
        /// </summary>
        private Hierarchy<bool> _reg_roots = new Hierarchy<bool>('\\');

        public OSSnapshotParser(string filename, Stream xml, bool is_system)
        {
            _filename = filename;
            _xml = xml;
            _is_system = is_system;

            _os_dir_file.Columns.Add(new DataColumn("os_id", typeof(System.Int32)));
            _os_dir_file.Columns.Add(new DataColumn("directory", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("parent", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("filename", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("size", typeof(System.Int64)));
            _os_dir_file.Columns.Add(new DataColumn("version", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("version_num", typeof(System.Int64)));
            _os_dir_file.Columns.Add(new DataColumn("md5", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("md5clk", typeof(System.Int64)));
            _os_dir_file.Columns.Add(new DataColumn("sha1", typeof(System.String)));
            _os_dir_file.Columns.Add(new DataColumn("sha1clk", typeof(System.Int64)));
            _os_dir_file.Columns.Add(new DataColumn("is_protected", typeof(System.Boolean)));

            _os_root_key_value.Columns.Add(new DataColumn("os_id", typeof(System.Int32)));
            _os_root_key_value.Columns.Add(new DataColumn("root", typeof(System.String)));
            _os_root_key_value.Columns.Add(new DataColumn("path", typeof(System.String)));
            _os_root_key_value.Columns.Add(new DataColumn("value", typeof(System.String)));
            _os_root_key_value.Columns.Add(new DataColumn("data", typeof(System.String)));
            _os_root_key_value.Columns.Add(new DataColumn("is_protected", typeof(System.Boolean)));
            _os_root_key_value.Columns.Add(new DataColumn("is_access_denied", typeof(System.Boolean)));
            _os_root_key_value.Columns.Add(new DataColumn("expanded_path", typeof(System.String)));

            _os_protected_root.Columns.Add(new DataColumn("os_id", typeof(System.Int32)));
            _os_protected_root.Columns.Add(new DataColumn("root", typeof(System.String)));
            _os_protected_root.Columns.Add(new DataColumn("path", typeof(System.String)));
        }

        public int? MajorVer { get; private set; }
        public int? MinorVer { get; private set; }
        public int? BuildNum { get; private set; }
        public int? ProductType { get; private set; }
        public string CsdVersion { get; private set; }
        public string ProductName { get; private set; }
        public bool IsSystem { get { return _is_system; } }

        public DataTable OSDirFile { get { return _os_dir_file; } }
        public DataTable OSRootKeyValue { get { return _os_root_key_value; } }
        public DataTable OsProtectedRoot { get { return _os_protected_root; } }

        /// <summary>
        /// Runs as a BackgroundWorker DoWork handler. If sender is not a BackgroundWorker,
        /// cancellation is never checked. On cancel it returns with the tables partly filled and no
        /// protected roots.
        /// </summary>
        public void Perform(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            // File rows take the last directory seen, and val rows the last reg-root and key. A
            // file element must come after a directory element, since curr_directory is
            // dereferenced.
            string curr_directory = null;
            string curr_reg_root = null;
            string curr_reg_key = null;
            bool curr_reg_key_prot = false;
            bool curr_reg_key_ad = false;

            using (XmlTextReader reader = string.IsNullOrEmpty(_filename) ? new XmlTextReader(_xml) : new XmlTextReader(_filename))
            {
                // With no resolver, DTDs and external entities named in the snapshot are not
                // fetched.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (worker != null && worker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;

                    if (reader.Name == "os-snapshot")
                    {
                        // Attributes that are missing or are not integers leave these fields null
                        // rather than failing.
                        MajorVer = ToInt(reader["major-ver"]);
                        MinorVer = ToInt(reader["minor-ver"]);
                        BuildNum = ToInt(reader["build-num"]);
                        ProductType = ToInt(reader["product-type"]);
                        // A missing csd-ver becomes empty, but a missing product-name stays null.
                        CsdVersion = reader["csd-ver"] ?? "";
                        ProductName = reader["product-name"];
                    }
                    else if (reader.Name == "directory")
                    {
                        curr_directory = DataLayer.Common.OsSnapshotLoader.XmlToSql(reader["path"]);
                    }
                    else if (reader.Name == "file")
                    {
                        DataRow new_row = _os_dir_file.NewRow();
                        new_row["directory"] = curr_directory;
                        int last_slash = curr_directory.LastIndexOf('\\');
                        // The parent is the directory up to its last backslash, so
                        // "C:\Windows\System32" gives "C:\Windows". A path with no backslash gets
                        // an empty parent.
                        new_row["parent"] = (last_slash == -1) ? "" : curr_directory.Substring(0, last_slash);
                        new_row["filename"] = DataLayer.Common.OsSnapshotLoader.XmlToSql(reader["name"]);
                        string size = reader["size"];
                        // A missing size is stored as DBNull; otherwise the attribute text is
                        // assigned to the Int64 column as it is.
                        new_row["size"] = (size == null) ? (object)DBNull.Value : size;
                        string ver = reader["version"];
                        // A missing version is stored as empty, and version_num is computed from
                        // that same string.
                        ver = (ver == null) ? "" : DataLayer.Common.OsSnapshotLoader.XmlToSql(ver);
                        new_row["version"] = ver;
                        new_row["version_num"] = BriveTor.ASM.Common.Version.ToLong(ver);
                        string md5 = reader["md5"];
                        new_row["md5"] = (md5 == null) ? "" : md5;
                        // The hash clock columns always start at 0 here.
                        new_row["md5clk"] = 0;
                        string sha1 = reader["sha1"];
                        new_row["sha1"] = (sha1 == null) ? "" : sha1;
                        new_row["sha1clk"] = 0;
                        // Only the presence of the protected attribute counts, not its value.
                        new_row["is_protected"] = reader["protected"] != null;
                        _os_dir_file.Rows.Add(new_row);
                    }
                    else if (reader.Name == "reg-root")
                    {
                        curr_reg_root = DataLayer.Common.OsSnapshotLoader.XmlToSql(reader["name"]);
                    }
                    else if (reader.Name == "key")
                    {
                        curr_reg_key = DataLayer.Common.OsSnapshotLoader.XmlToSql(reader["path"]);
                        // These flags belong to the key and are copied onto every val row read
                        // under it.
                        curr_reg_key_prot = reader["protected"] != null;
                        curr_reg_key_ad = reader["access-denied"] != null;
                    }
                    else if (reader.Name == "val")
                    {
                        DataRow new_row = _os_root_key_value.NewRow();
                        new_row["root"] = curr_reg_root;
                        new_row["path"] = curr_reg_key;
                        // The value name is stored without XmlToSql, unlike the data.
                        new_row["value"] = reader["name"];
                        string data = reader["data"];
                        new_row["data"] = (data == null) ? "" : DataLayer.Common.OsSnapshotLoader.XmlToSql(data);
                        new_row["is_protected"] = curr_reg_key_prot;
                        new_row["is_access_denied"] = curr_reg_key_ad;
                        // Protected keys are recorded by root\key so the walk below can find the
                        // topmost ones.
                        string key_path = curr_reg_root + @"\" + curr_reg_key;
                        if (curr_reg_key_prot)
                            _reg_roots.Store(key_path, false, true);
                        new_row["expanded_path"] = key_path + @"\\" + reader["name"];
                        _os_root_key_value.Rows.Add(new_row);
                    }
                }
            }

            // the protected keys nearest the roots
            _reg_roots.Walk(delegate(string path, string label, bool is_protected)
            {
                // Unprotected nodes are passed through so the walk still reaches protected keys
                // beneath them.
                if (!is_protected)
                    return Hierarchy<bool>.WalkAction.CONTINUE;
                // Paths start with the root name, so the first backslash splits "HKLM\Software\X"
                // into root "HKLM" and path "Software\X".
                int sep = path.IndexOf('\\');
                DataRow row = _os_protected_root.NewRow();
                row["root"] = path.Substring(0, sep);
                row["path"] = path.Substring(sep + 1);
                _os_protected_root.Rows.Add(row);
                // Keys below a protected key are skipped, so each branch yields only its topmost
                // protected key.
                return Hierarchy<bool>.WalkAction.DO_NOT_GO_BELOW;
            });
        }

        // The fixed drives the snapshot's directories lie on ("C:\").
        public DataTable GenerateFixedDrivesTable()
        {
            DataTable drives = new DataTable();
            drives.Columns.Add(new DataColumn("os_id", typeof(System.Int32)));
            drives.Columns.Add(new DataColumn("root", typeof(System.String)));
            drives.Columns.Add(new DataColumn("file_system_name", typeof(System.String)));
            drives.Columns.Add(new DataColumn("file_system_flags", typeof(System.Int32)));
            // Gives one row per distinct drive, upper-cased, so "c:\temp" and "C:\Windows" both
            // give "C:\". Directories without a colon are skipped, and only root is filled in.
            foreach (DataRow file in _os_dir_file.Rows)
            {
                string directory = (string)file["directory"];
                int colon = directory.IndexOf(':');
                if (colon < 0)
                    continue;
                string root = directory.Substring(0, colon + 1).ToUpperInvariant() + @"\";
                // Single quotes are doubled for the DataTable filter expression.
                if (drives.Select("root = '" + root.Replace("'", "''") + "'").Length == 0)
                {
                    DataRow row = drives.NewRow();
                    row["root"] = root;
                    drives.Rows.Add(row);
                }
            }
            return drives;
        }

        /// <summary>
        /// Null, empty or non-integer text gives null instead of throwing.
        /// </summary>
        private static int? ToInt(string value)
        {
            int result;
            return int.TryParse(value, out result) ? (int?)result : null;
        }
    }
}
