using System;

namespace GReplacer
{
    /// <summary>
    /// replacer file=(file) find=(text) replace_with=(value) backup=on|off format=ascii|unicode
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Needed for MessageBox; the process exit code is what Replace returns.
        /// </summary>
        [STAThread]
        public static int Main( string[] args )
        {
            return Replacer.Replace( args );
        }
    }
}
