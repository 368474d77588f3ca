/*
 * Rewrites a text file by replacing every literal occurrence of a search string on each line. It
 * reads five key=value arguments into a table, checks that each is set, then copies the file line
 * by line into a ".tmp" file using the chosen encoding. It then backs up or deletes the original
 * and renames the temporary file to the original name. It returns 0 after a usage or
 * missing-parameter message and on success, and 1 when a file cannot be opened or no free backup
 * name is found.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GReplacer
{
    class Replacer
    {
        public static int Replace( string[] args )
        {
            bool backup = true;
            TextReader infile;
            TextWriter outfile;

            // Column 0 holds the key name shown in error messages and column 1 its value; the row
            // order file, find, replace_with, backup, format is fixed because later code reads
            // rows by index.
            String[,] argtab = new String[5,2] { { "file", "" }, { "find", "" }, { "replace_with", "" }, { "backup", "" }, { "format", "" } };

            // Exactly five arguments are required, but a repeated key overwrites its row and
            // leaves another row empty, which the check below catches.
            if ( 5 != args.Length )
            {
                MessageBox.Show( "usage : replacer file=<filename> find=<regex> replace_with=<value> backup=off|on format=ascii|unicode" );
                return 0;
            }

            for ( int i = 0; i < args.Length; i++ )
            {
                // Arguments not of the form key=value with a non-empty value are skipped silently;
                // splitting into at most two parts keeps later '=' signs, so "find=a=b" gives key
                // "find" and value "a=b".
                if ( Regex.IsMatch( args[i], @"^\w+=.+$" ) )
                {
                    String[] parts = args[i].Split( new char[] { '=' }, 2 );
                    if ( Regex.IsMatch( parts[0], "^file$" ) )
                    {
                        argtab[0, 1] = parts[1];
                    }
                    else if ( Regex.IsMatch( parts[0], "^find$" ) )
                    {
                        argtab[1, 1] = parts[1];
                    }
                    else if ( Regex.IsMatch( parts[0], "^replace_with$" ) )
                    {
                        argtab[2, 1] = parts[1];
                    }
                    else if ( Regex.IsMatch( parts[0], "^format$" ) )
                    {
                        argtab[4, 1] = parts[1];
                    }
                    else if ( Regex.IsMatch( parts[0], "^backup$" ) )
                    {
                        argtab[3, 1] = parts[1];
                        String argval = parts[1];
                        // Any value other than "off" (case-insensitive) leaves backups on, and the
                        // value is still stored so the completeness check passes.
                        if ( argval.Equals( "off", StringComparison.CurrentCultureIgnoreCase ) )
                        {
                            backup = false;
                        }
                    }
                }
            }

            for ( int i = 0; i < 5; i++ )
            {
                if ( 1 > argtab[i, 1].Length )
                {
                    MessageBox.Show( "parameter \"" + argtab[i, 0] + "\" not set, run aborted." );
                    MessageBox.Show( "usage : replacer config=<filename> find=<regex> replace_with=<value> backup=off|on format=[ascii|unicode]" );
                    return 0;
                }
            }

            try
            {
                // Any format other than "ascii" (case-insensitive) selects UTF-16 little-endian
                // via Encoding.Unicode.
                if ( 0 == String.Compare( argtab[4, 1], "ascii", true ) )
                {
                    infile = new StreamReader( argtab[0, 1], System.Text.Encoding.ASCII ); // source file is ASCII
                }
                else
                {
                    infile = new StreamReader( argtab[0, 1], System.Text.Encoding.Unicode ); // source file is Unicode
                }
            }
            catch ( FileNotFoundException ex )
            {
                MessageBox.Show( ex.Message + "\nOpen for input failed for file " + argtab[0, 1] );
                return 1;
            }

            string outputfilename = argtab[0, 1] + ".tmp";
            try
            {
                outfile = new StreamWriter( outputfilename, false, ( 0 == String.Compare( argtab[4, 1], "ascii", true ) ) ? System.Text.Encoding.ASCII : System.Text.Encoding.Unicode );
            }
            catch ( FileNotFoundException ex )
            {
                MessageBox.Show( ex.Message + "\nOpen for output failed for file " + outputfilename );
                return 1;
            }

            string buff;
            while ( null != ( buff = infile.ReadLine() ) )
            {
                // Escaping makes the search literal, so "a.b" matches only "a.b"; the replacement
                // text is still read as a substitution pattern, so "$1" or "$$" are expanded.
                string from_this = Regex.Escape( argtab[1, 1] );
                string to_that = argtab[2, 1];
                string processed = Regex.Replace( buff, from_this, to_that );
                // ReadLine strips each line ending, and WriteLine adds the writer's newline, so
                // line endings are normalized and a final newline is always added.
                outfile.WriteLine( processed );
            }

            // Both streams must be closed before the files are moved or deleted below.
            outfile.Close();
            infile.Close();

            string originalFile = argtab[0, 1];
            if ( true == backup )
            {
                string backupFile = originalFile + ".bak";
                // When "name.bak" exists, "name.bak1" through "name.bak98" are tried, and the
                // first free one is used.
                if ( File.Exists( backupFile ) )
                {
                    bool found = false;
                    for ( int count = 1; count < 99; count++ )
                    {
                        String newBack = backupFile + count.ToString();
                        if ( File.Exists( newBack ) )
                        {
                        }
                        else
                        {
                            found = true;
                            backupFile = newBack;
                            break;
                        }
                    }
                    if ( !found )
                    {
                        // The temporary file is removed and the original is left unchanged.
                        MessageBox.Show( @"Cannot complete process - " + backupFile + " exists already!" );
                        File.Delete( outputfilename );
                        return 1;
                    }
                }
                File.Move( originalFile, backupFile );
            }
            else
            {
                // Without a backup, the original is deleted so that the temporary file can take
                // its name.
                File.Delete( originalFile );
            }
            File.Move( outputfilename, originalFile );

            return 0;
        }
    }
}
