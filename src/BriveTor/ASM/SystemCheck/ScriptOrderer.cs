using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BriveTor.ASM.SystemCheck
{
    /// <summary>
    /// Gives the database scripts of a folder in the order they are run: the listed ones first,
    /// in the list's order, then the others by their path (a folder's scripts before its sub
    /// folders'). create_database.sql and set_current_version.sql are run apart, before and
    /// after all others, so they are left out.
    /// </summary>
    public class ScriptOrderer
    {
        public delegate void NextFileDelegate(string aFilePath);

        /// <summary>
        /// Matched by file name, ignoring case, in any folder.
        /// </summary>
        private static readonly string[] RunApart = { "create_database.sql", "set_current_version.sql" };

        private readonly IList<string> _order;
        private readonly bool _recurse;
        private readonly string _root;

        /// <param name="order">Script names to run first, in this order (or null)</param>
        /// <param name="recurse">Whether the sub folders' scripts are run too</param>
        /// <param name="root">The scripts folder</param>
        public ScriptOrderer(IList<string> order, bool recurse, string root)
        {
            // A null order list means plain path order.
            _order = order ?? new List<string>();
            _recurse = recurse;
            _root = root;
        }

        public void EnumerateFiles(NextFileDelegate aCallback)
        {
            foreach (string file in GetFiles())
            {
                aCallback(file);
            }
        }

        private IEnumerable<string> GetFiles()
        {
            // Sorting by separator count puts shallower paths first, so root\z.sql comes before
            // root\sub\a.sql. Paths at the same depth then sort by path, ignoring case.
            List<string> files = Directory.GetFiles(_root, "*.sql", _recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Where(f => !RunApart.Contains(Path.GetFileName(f), StringComparer.OrdinalIgnoreCase))
                .OrderBy(f => f.Count(c => c == Path.DirectorySeparatorChar))
                .ThenBy(f => f, StringComparer.OrdinalIgnoreCase)
                .ToList();
            // Each listed name takes the first match in the sorted list, so a shallower copy wins.
            // Names with no file are dropped.
            List<string> first = _order
                .Select(name => files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase)))
                .Where(f => f != null)
                .ToList();
            // Except works here because both sequences hold the very same path strings.
            return first.Concat(files.Except(first));
        }
    }
}
