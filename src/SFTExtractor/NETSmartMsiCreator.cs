using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using BriveTor.MSI;
using Mischel.CabDotNet;

namespace SFTExtractor
{
    /// <summary>
    /// Writes an MSI of a virtual package's files and registry values: its summary information, the product's
    /// properties, a directory tree from the files' target paths, a component a file (and one for the registry values)
    /// in one feature, the files in a cabinet beside the MSI (the Media table names it), and the registry values as the
    /// Registry table holds them.
    /// </summary>
    public class NETSmartMsiCreator : IDisposable
    {
        private static readonly string[] Schema =
        {
            "CREATE TABLE `Property` (`Property` CHAR(72) NOT NULL, `Value` LONGCHAR NOT NULL LOCALIZABLE PRIMARY KEY `Property`)",
            "CREATE TABLE `Directory` (`Directory` CHAR(72) NOT NULL, `Directory_Parent` CHAR(72), `DefaultDir` CHAR(255) NOT NULL LOCALIZABLE PRIMARY KEY `Directory`)",
            "CREATE TABLE `Component` (`Component` CHAR(72) NOT NULL, `ComponentId` CHAR(38), `Directory_` CHAR(72) NOT NULL, `Attributes` SHORT NOT NULL, `Condition` CHAR(255), `KeyPath` CHAR(72) PRIMARY KEY `Component`)",
            "CREATE TABLE `File` (`File` CHAR(72) NOT NULL, `Component_` CHAR(72) NOT NULL, `FileName` CHAR(255) NOT NULL LOCALIZABLE, `FileSize` LONG NOT NULL, `Version` CHAR(72), `Language` CHAR(20), `Attributes` SHORT, `Sequence` LONG NOT NULL PRIMARY KEY `File`)",
            "CREATE TABLE `Registry` (`Registry` CHAR(72) NOT NULL, `Root` SHORT NOT NULL, `Key` CHAR(255) NOT NULL LOCALIZABLE, `Name` CHAR(255) LOCALIZABLE, `Value` LONGCHAR LOCALIZABLE, `Component_` CHAR(72) NOT NULL PRIMARY KEY `Registry`)",
            "CREATE TABLE `Feature` (`Feature` CHAR(38) NOT NULL, `Feature_Parent` CHAR(38), `Title` CHAR(64) LOCALIZABLE, `Description` CHAR(255) LOCALIZABLE, `Display` SHORT, `Level` SHORT NOT NULL, `Directory_` CHAR(72), `Attributes` SHORT NOT NULL PRIMARY KEY `Feature`)",
            "CREATE TABLE `FeatureComponents` (`Feature_` CHAR(38) NOT NULL, `Component_` CHAR(72) NOT NULL PRIMARY KEY `Feature_`, `Component_`)",
            "CREATE TABLE `Media` (`DiskId` SHORT NOT NULL, `LastSequence` LONG NOT NULL, `DiskPrompt` CHAR(64) LOCALIZABLE, `Cabinet` CHAR(255), `VolumeLabel` CHAR(32), `Source` CHAR(72) PRIMARY KEY `DiskId`)"
        };

        private const string Feature = "DefaultFeature";
        private const string RegistryComponent = "Registry";

        // the registry roots as the Registry table numbers them
        private static readonly Dictionary<string, int> Roots = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "HKEY_CLASSES_ROOT", 0 }, { "HKEY_CURRENT_USER", 1 }, { "HKEY_LOCAL_MACHINE", 2 }, { "HKEY_USERS", 3 }
        };

        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        // the Uninstall values that Add/Remove Programs shows, and the properties that set them
        private static readonly Dictionary<string, string> ArpProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Comments", "ARPCOMMENTS" }, { "Contact", "ARPCONTACT" }, { "HelpLink", "ARPHELPLINK" },
            { "HelpTelephone", "ARPHELPTELEPHONE" }, { "Readme", "ARPREADME" }, { "URLInfoAbout", "ARPURLINFOABOUT" },
            { "URLUpdateInfo", "ARPURLUPDATEINFO" }, { "DisplayIcon", "ARPPRODUCTICON" }
        };

        private readonly string _msi_path;
        private Database _db;
        private readonly Dictionary<string, string> _directories = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<KeyValuePair<string, string>> _files = new List<KeyValuePair<string, string>>();
        private readonly Dictionary<string, string> _uninstall_values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private int _registry_count;
        private bool _registry_component;

        public NETSmartMsiCreator(string msi_path, string package_code, string product_code, string product_name, string product_version,
            string product_language, string manufacturer, string comments, string keywords, string creating_app, bool vfs)
        {
            _msi_path = msi_path;
            _db = new Database(msi_path, Database.PersistModeEnum.Create);
            // The tables must exist before the first set_property or Insert.
            foreach (string table in Schema)
            {
                Run(table);
            }
            set_property("ProductCode", product_code);
            set_property("ProductName", product_name);
            set_property("ProductVersion", product_version);
            set_property("ProductLanguage", product_language);
            set_property("Manufacturer", manufacturer);
            // A new UpgradeCode is made every time, so two msis built from the same package never
            // share one.
            set_property("UpgradeCode", "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}");
            Dictionary<SummaryInfo.PropertyID, object> summary_properties = new Dictionary<SummaryInfo.PropertyID, object>
            {
                { SummaryInfo.PropertyID.Title, "Installation Database" }, { SummaryInfo.PropertyID.Subject, product_name },
                { SummaryInfo.PropertyID.Author, manufacturer }, { SummaryInfo.PropertyID.Keywords, keywords },
                { SummaryInfo.PropertyID.Comments, comments }, { SummaryInfo.PropertyID.Template, "Intel;" + product_language },
                { SummaryInfo.PropertyID.RevisionNumber, "{" + new Guid(package_code).ToString().ToUpperInvariant() + "}" },
                { SummaryInfo.PropertyID.CreateTimeDate, DateTime.Now }, { SummaryInfo.PropertyID.LastSaveTimeDate, DateTime.Now },
                { SummaryInfo.PropertyID.PageCount, 200 }, { SummaryInfo.PropertyID.WordCount, 2 }, // long file names, compressed
                { SummaryInfo.PropertyID.CreatingApplication, creating_app }, { SummaryInfo.PropertyID.Security, 2 }
            };
            using (SummaryInfo summary = _db.GetSummaryInfo((uint)summary_properties.Count))
            {
                foreach (KeyValuePair<SummaryInfo.PropertyID, object> property in summary_properties)
                {
                    summary.SetProperty(property.Key, property.Value);
                }
                summary.Persist();
            }
            Insert("Directory", "TARGETDIR", null, "SourceDir");
            Insert("Feature", Feature, null, product_name, null, 1, 1, "TARGETDIR", 0);
            // The "" entry maps to TARGETDIR; get_directory starts every path from it.
            _directories[""] = "TARGETDIR";
        }

        /// <summary>
        /// Adds a file installed to target_path (a Windows path, its folder made in the Directory table), taken from
        /// source_path into the cabinet.
        /// </summary>
        public void add_file_value(string target_path, string file_name, int attributes, ulong size, string source_path)
        {
            // Sequence runs 1..N in the order files are added; the third file becomes File3 in
            // component C_File3 with sequence 3. store_media_table relies on this to set
            // LastSequence to N.
            int sequence = _files.Count + 1;
            string file = "File" + sequence;
            string component = "C_" + file;
            // The folder is everything before the last backslash. "C:\App\bin\x.dll" gives
            // "C:\App\bin", and a path with no backslash gives "", which is TARGETDIR.
            string directory = get_directory(target_path.Substring(0, Math.Max(0, target_path.LastIndexOf('\\'))));
            Insert("Component", component, "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}", directory, 0, null, file);
            Insert("File", file, component, file_name, (int)size, null, null, attributes, sequence);
            Insert("FeatureComponents", Feature, component);
            _files.Add(new KeyValuePair<string, string>(file, source_path));
        }

        /// <summary>
        /// Adds a registry value (key with its root, e.g. HKEY_LOCAL_MACHINE\SOFTWARE\...; the REG_* type; the data as
        /// the registry holds it).
        /// </summary>
        public void add_reg_value(string key, string name, int type, byte[] data)
        {
            // A key with no backslash is a bare root, and its subkey is then "". Root names are
            // matched ignoring case.
            int separator = key.IndexOf('\\');
            string root_name = separator < 0 ? key : key.Substring(0, separator);
            int root;
            if (!Roots.TryGetValue(root_name, out root))
            {
                throw new ApplicationException("The registry key is not under a root that an msi can write to: " + key);
            }
            string sub_key = separator < 0 ? "" : key.Substring(separator + 1);
            // Every registry value shares one component, which is created with its
            // FeatureComponents row on the first value only.
            if (!_registry_component)
            {
                Insert("Component", RegistryComponent, "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}", "TARGETDIR", 4, null, null);
                Insert("FeatureComponents", Feature, RegistryComponent);
                _registry_component = true;
            }
            string value = registry_value(type, data ?? new byte[0]);
            // An empty name is written as null. Row names run Reg1, Reg2 and so on.
            Insert("Registry", "Reg" + ++_registry_count, root, sub_key, String.IsNullOrEmpty(name) ? null : name, value, RegistryComponent);
            // Only the string types REG_SZ (1) and REG_EXPAND_SZ (2) are captured, and only for
            // values under a subkey of the Uninstall key. A later value with the same name
            // replaces an earlier one.
            if (sub_key.StartsWith(UninstallKey, StringComparison.OrdinalIgnoreCase) && name != null && (type == 1 || type == 2))
            {
                _uninstall_values[name] = unicode(data ?? new byte[0]);
            }
        }

        /// <summary>
        /// Sets the Add/Remove Programs properties from the package's own Uninstall entry among the registry values
        /// added (its publisher, version, comments, links and icon).
        /// </summary>
        public void utilise_captured_arp_info(string info)
        {
            foreach (KeyValuePair<string, string> value in _uninstall_values)
            {
                string property;
                // Only Uninstall value names listed in ArpProperties set a property; all others
                // are ignored. Call this after the registry values have been added.
                if (ArpProperties.TryGetValue(value.Key, out property))
                {
                    set_property(property, value.Value);
                }
            }
        }

        /// <summary>
        /// Writes the cabinet of the files added beside the msi and the Media table row that names it.
        /// </summary>
        public void store_media_table()
        {
            // Named after the msi and written in the same folder: "out\app.msi" gives "app.cab" in
            // "out".
            string cabinet = Path.GetFileNameWithoutExtension(_msi_path) + ".cab";
            if (_files.Count > 0)
            {
                using (CabCompressor compressor = new CabCompressor())
                {
                    compressor.CabInfo.CabPath = Path.GetDirectoryName(Path.GetFullPath(_msi_path)) + Path.DirectorySeparatorChar;
                    compressor.CabInfo.CabName = cabinet;
                    foreach (KeyValuePair<string, string> file in _files)
                    {
                        compressor.AddFile(file.Value, file.Key, false, FciCompression.MSZip);
                    }
                    compressor.FlushCabinet();
                }
            }
            // LastSequence equals the file count, so call this after the last add_file_value. With
            // no files, no cabinet is written and Cabinet is null.
            Insert("Media", 1, _files.Count, null, _files.Count > 0 ? cabinet : null, null, null);
        }

        public void Dispose()
        {
            // Safe to call twice, because the second call finds _db null.
            if (_db != null)
            {
                _db.Dispose();
                _db = null;
            }
        }

        private void set_property(string property, string value)
        {
            // A null or empty value adds no row, because the Value column is NOT NULL.
            if (String.IsNullOrEmpty(value))
                return;
            // The delete comes first so that setting a property again replaces its row instead of
            // clashing on the primary key.
            Run("DELETE FROM `Property` WHERE `Property` = ?", property);
            Insert("Property", property, value);
        }

        // the Directory row of a folder (a Windows path; a drive is the root, TARGETDIR), made with its parents
        private string get_directory(string folder)
        {
            // The drive ("C:") is skipped, so it maps to TARGETDIR. "C:\App\bin" makes Dir1 "App"
            // under TARGETDIR and Dir2 "bin" under Dir1; the count starts at 1 because of the ""
            // entry. Keys are the path without the drive and are compared ignoring case, so the
            // same folder on two drives shares one row.
            string[] names = folder.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            string path = "";
            string parent = _directories[""];
            foreach (string name in names)
            {
                if (path.Length == 0 && name.EndsWith(":"))
                    continue;
                path += "\\" + name;
                string directory;
                if (!_directories.TryGetValue(path, out directory))
                {
                    directory = "Dir" + _directories.Count;
                    Insert("Directory", directory, parent, name);
                    _directories[path] = directory;
                }
                parent = directory;
            }
            return parent;
        }

        // the Registry table's form of a value: #x binary, #% expandable, # number, [~] between strings of a list; a
        // string's leading # doubled, as Windows Installer drops the first of them
        private static string registry_value(int type, byte[] data)
        {
            switch (type)
            {
                case 1:
                    // A value "#abc" is written as "##abc" so that it stays a string.
                    return (unicode(data).StartsWith("#") ? "#" : "") + unicode(data);
                case 2:
                    return "#%" + unicode(data);
                case 4:
                    // Little-endian bytes 2A 00 00 00 give "#42". Data shorter than four bytes
                    // gives "#0".
                    return data.Length >= 4 ? "#" + BitConverter.ToInt32(data, 0) : "#0";
                case 7:
                    // The strings of a list are split on nulls with empties removed, so "a\0b\0\0"
                    // gives "a[~]b".
                    return String.Join("[~]", unicode(data).Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries));
                default:
                    // Any other type is written as hex: bytes 01 AB give "#x01AB".
                    return "#x" + BitConverter.ToString(data).Replace("-", "");
            }
        }

        private static string unicode(byte[] data)
        {
            return Encoding.Unicode.GetString(data).TrimEnd('\0');
        }

        // a row of the table, its values in the order of the table's columns
        private void Insert(string table, params object[] values)
        {
            // Column names come from the CREATE statement in Schema, so values must match that
            // table's columns in count and order. For example, Directory takes three values:
            // Directory, Directory_Parent and DefaultDir.
            string create = Array.Find(Schema, t => t.StartsWith("CREATE TABLE `" + table + "`"));
            List<string> columns = new List<string>();
            foreach (Match column in Regex.Matches(create, @"(`\w+`) (CHAR|LONGCHAR|SHORT|LONG)"))
            {
                columns.Add(column.Groups[1].Value);
            }
            Run("INSERT INTO `" + table + "` (" + String.Join(", ", columns.ToArray()) + ") VALUES (" +
                String.Join(", ", columns.ConvertAll(c => "?").ToArray()) + ")", values);
        }

        private void Run(string sql, params object[] values)
        {
            using (View view = _db.OpenView(sql))
            using (Record record = values.Length == 0 ? null : new Record((uint)values.Length))
            {
                for (uint i = 0; i < values.Length; i++)
                {
                    // Only int and string values are supported. A null goes through the string
                    // branch, and any other type throws InvalidCastException.
                    if (values[i] is int)
                        record.SetField(i, (int)values[i]);
                    else
                        record.SetField(i, (string)values[i]);
                }
                view.Execute(record);
            }
        }
    }
}
