using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace BriveTor.ASM.BusinessLogic.MSI
{
    /// <summary>
    /// Resolves Directory table rows into paths by following Directory_Parent links. Target paths
    /// start at a root property name, not at a real drive path.
    /// </summary>
    class DirectoryTableLookup
    {
        [Flags]
        public enum GetTargetPathOptionsEnum
        {
            NONE = 0,
            APPEND_SLASH = 0x1,
        }


        internal class DirectoryEntry
        {
            private string _parent;
            private DefaultDir _default_dir;
            private string _name;

            public DirectoryEntry(string parent, string name, string default_dir)
            {
                _parent = parent;
                _name = name;
                _default_dir = new DefaultDir(default_dir);
            }

            public DefaultDir DefaultDir
            {
                get { return _default_dir; }
            }

            public string Name
            {
                get { return _name; }
            }

            public string Parent
            {
                get { return _parent; }
            }
        }

        private bool _short_filenames;
        private Dictionary<string, DirectoryEntry> _table = new Dictionary<string,DirectoryEntry>();

        /// <summary>
        /// A DBNull in any of the three columns makes the string cast throw, so every row needs all
        /// three filled.
        /// </summary>
        public DirectoryTableLookup(DataTable directory_table, bool use_short_filenames)
        {
            _short_filenames = use_short_filenames;

            foreach (DataRow row in directory_table.Rows)
            {
                DirectoryEntry entry = new DirectoryEntry((string)row["Directory_Parent"], (string)row["Directory"], (string)row["DefaultDir"]);
                // Add throws on a repeated Directory key, and keys compare ordinally and
                // case-sensitively.
                _table.Add(entry.Name, entry);
            }
        }

        /* Windows will also use these dir's to build a fake TARGETDIR-relative path if for some reason the 
         * user does not have any rights at all to the given folder - the following is taken from a trace log 
         * from an Vista x64 installation of the Firefox MSI that thinks that the program should install to 
         * ProgramFilesFolder\Mozilla Firefox - which is not the same as the user must have over-ridden the path to what to 
         * Single Profile - I ask for the correct entry for ProgramFilesFolder and after registry, file and other system checks:
                CODE:2008 - Retrieved property: MSIFASTINSTALL
                CODE:2008 - Retrieved property: PROCESSINIFILE
                CODE:2008 - Retrieved property: AGGDOWNLOAD
                VERBOSE: 2008 - o p a: C:\Program Files (x86)\Mozilla Firefox Single Profile\
                File: <null>, Line: 0
                CODE:2008 - Retrieved property: ProgramFilesFolder
            */
        private static string []Roots = { "AdminToolsFolder",
"AppDataFolder",
"CommonAppDataFolder",
"CommonFiles64Folder",
"CommonFilesFolder",
"DesktopFolder",
"FavoritesFolder",
"FontsFolder",
"LocalAppDataFolder",
"MyPicturesFolder",
"PersonalFolder",
"ProgramFiles64Folder",
"ProgramFilesFolder",
"ProgramMenuFolder",
"SendToFolder",
"StartMenuFolder",
"StartupFolder",
"System16Folder",
"System64Folder",
"SystemFolder",
"TempFolder",
"TemplateFolder",
"WindowsFolder",
"WindowsVolume" };

        public string GetTargetPath(string dir_name)
        {
            return GetTargetPath(dir_name, GetTargetPathOptionsEnum.NONE);
        }

        /// <summary>
        /// An unknown name gives "&lt;Error&gt;". A parent missing from the table shows up inside
        /// the path, e.g. "&lt;Error&gt;\Sub".
        /// </summary>
        public string GetTargetPath(string dir_name, GetTargetPathOptionsEnum options)
        {
            string path = "";

            DirectoryEntry entry;
            if (_table.TryGetValue(dir_name, out entry))
            {
                // A root supplies its own name as the path head: ProgramFilesFolder with a child
                // named "App" gives "ProgramFilesFolder\App".
                string root_name = GetRootName(entry);
                if ( ! string.IsNullOrEmpty(root_name))
                {
                    path = root_name;
                }
                else
                {
                    string parent_path = GetTargetPath(entry.Parent);
                    string name = entry.DefaultDir.Target.LongName;
                    // "." means this directory is the same as its parent, so neither a name nor a
                    // separator is added.
                    if (name == ".")
                    {
                        name = "";
                    }
                    else if (parent_path.Length != 0)
                    {
                        // No leading backslash when the parent resolved to an empty string.
                        parent_path = parent_path + @"\";
                    }
                    path = parent_path + name;
                }
            }
            else
            {
                path = "<Error>";
            }

            // The trailing slash is never added to an empty or "<Error>" result.
            if ((options & GetTargetPathOptionsEnum.APPEND_SLASH) != 0 &&
                ! string.IsNullOrEmpty(path) &&
                path != "<Error>"
                )
            {
                path = path + '\\';
            }

            return path;
        }

        /// <summary>
        /// Unlike GetTargetPath, this walk does not stop at Roots. It stops only at TARGETDIR or at
        /// a self-parented entry.
        /// </summary>
        public string GetSourcePath(string dir_name)
        {
            string path = "";

            DirectoryEntry entry;
            if (_table.TryGetValue(dir_name, out entry))
            {
                // These stopping points use the target long name, not a source name.
                if (entry.Name == "TARGETDIR" || entry.Parent == entry.Name)
                {
                    path = entry.DefaultDir.Target.LongName;
                }
                else
                {
                    string parent_path = GetSourcePath(entry.Parent);
                    string name = _short_filenames ? entry.DefaultDir.Source.ShortName : entry.DefaultDir.Source.LongName;
                    if (name == ".")
                    {
                        name = "";
                    }
                    else if (parent_path.Length != 0)
                    {
                        parent_path = parent_path + @"\";
                    }
                    path = parent_path + name;
                }
            }
            else
            {
                path = "<Error>";
            }
            return path;
        }

        private string GetRootName(DirectoryEntry entry)
        {
            string root_dir;
            if (entry.Name == "TARGETDIR")
            {
                return "TARGETDIR";
            }

            foreach (string potential_root in Roots)
            {
                // This is a prefix match, and the first hit in array order wins, e.g.
                // "ProgramFilesFolder.1" maps to ProgramFilesFolder.
                if (entry.Name.StartsWith(potential_root))
                {
                    root_dir = potential_root;
                    return root_dir;
                }
            }
            // An entry with an empty, null or self parent is a root, so GetTargetPath never looks
            // up a null parent key.
            if (string.IsNullOrEmpty(entry.Parent) || entry.Parent == entry.Name)
            {
                return entry.Name;
            }
            return null;
        }
	}
}
