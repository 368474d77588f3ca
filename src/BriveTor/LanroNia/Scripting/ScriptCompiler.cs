/*
 * Compiles script source into an in-memory assembly through CodeDom. The base compiler raises
 * CompilerErrorException whenever any non-warning error is reported. SmartScriptCompiler first
 * reads header lines that can add assembly references (LoadAssembly) or pick the language
 * (Language). It then expands <multiline_string> blocks into VB string literals and compiles
 * through the base class. Finally, it shifts error line numbers to account for the header lines it
 * removed.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace BriveTor.LanroNia.Scripting
{
    class ScriptCompiler
    {
        /// <summary>
        /// Carries the full CompilerResults so callers can list every error with its position.
        /// </summary>
        public class CompilerErrorException : System.Exception
        {
            public CompilerResults results;
            public CompilerErrorException(CompilerResults results_p)
            {
                results = results_p;
            }
        }

        CompilerResults _results;

        /// <summary>
        /// Lets a subclass preprocess the source before calling Compile itself.
        /// </summary>
        protected ScriptCompiler() {}

        public ScriptCompiler(string script, IEnumerable<string> referenced_assemblies, string language)
        {
            Compile(script, referenced_assemblies, language);
        }

        protected void Compile(string script, IEnumerable<string> referenced_assemblies, string language)
        {
            // The language name selects the CodeDom provider, for example "VB" or "C#"; a name
            // with no registered provider makes CreateProvider throw.
            CodeDomProvider codeProvider = CodeDomProvider.CreateProvider(language);
            CompilerParameters cp = new CompilerParameters();

            cp.GenerateInMemory = true;

            if (referenced_assemblies != null)
            {
                foreach (string a in referenced_assemblies)
                    cp.ReferencedAssemblies.Add(a);
            }
            CompilerResults cr = codeProvider.CompileAssemblyFromSource(cp, script);

            bool hasErrors = false;
            // Warnings alone do not fail the compile; the first real error is enough to throw.
            foreach (CompilerError error in cr.Errors)
            {
                if (!error.IsWarning)
                {
                    hasErrors = true;
                    break;
                }
            }
            if (hasErrors)
                throw new CompilerErrorException(cr);
            else
                _results = cr;
        }

        public Assembly Assembly
        {
            get
            {
                return _results.CompiledAssembly;
            }
        }
    }

    class SmartScriptCompiler : ScriptCompiler
    {
        /// <summary>
        /// The language defaults to "VB". The caller's reference list is copied, so LoadAssembly
        /// additions do not change it.
        /// </summary>
        public SmartScriptCompiler(string script, IEnumerable<string> referenced_assemblies )
        {
            string language = "VB";

            List<string> assemblies = new List<string>(referenced_assemblies);

            //-- find assembly names, make sure to skip leading empty line characters for easy error debugging
            int line_number = 0;
            using (StringReader reader = new StringReader(script))
            {
                string line = reader.ReadLine();
                while (line != null)
                {
                    line = line.Trim();
                    if( line.Length == 0 || line[0] == '\'' || line.StartsWith("//") || line.StartsWith("/*") )
                    {
                        //-- skip comments
                    }
                    else
                    {
                        string prefix = "LoadAssembly ";
                        // "LoadAssembly System.Xml.dll" adds "System.Xml.dll" as a reference.
                        if( line.StartsWith( prefix ) ) 
                        {
                            string assembly_spec = line.Remove( 0, prefix.Length ).Trim();
                            assemblies.Add( assembly_spec );
                        }
                        else if( line.StartsWith( "Language " ))
                        {
                            language = line.Remove( 0, "Language ".Length ).Trim();
                        }
                        else
                        {
                            // The first non-header line starts the script. The header lines are
                            // dropped and the remaining text is appended unchanged.
                            script = line + System.Environment.NewLine + reader.ReadToEnd();
                            break;
                        }
                    }
                    // Read the next line
                    line = reader.ReadLine();
                    line_number ++;
                }
            }

            //-- replace our multi-line strings
            Regex rx = new Regex(@"<multiline_string>(.*?)(\n\s*)?</multiline_string>", RegexOptions.Singleline);
            // Each content line becomes a quoted literal joined by "& vbCrLf & _" and a line
            // break. "a", "b" becomes "a" & Microsoft.VisualBasic.Constants.vbCrLf & _ then "b" on
            // the next line, so the line count stays close to the source's.
            script = rx.Replace(script, match =>
            {
                if (language == "VB")
                {
                    StringBuilder result = new StringBuilder();
                    StringReader lines = new StringReader(match.Groups[1].Value);
                    string line;
                    while ((line = lines.ReadLine()) != null)
                    {
                        // top and tail the "
                        if (result.Length > 0)
                            result.Append(" & Microsoft.VisualBasic.Constants.vbCrLf & _\r\n");
                        result.Append('"');
                        // Quotes are doubled for VB, so say "hi" becomes say ""hi"".
                        result.Append(VBEscapeString(line));
                        result.Append('"');
                    }
                    if (match.Groups[2].Success)
                        result.Append("\r\n");
                    return result.ToString();
                }
                else
                {
                    throw new ApplicationException("The <multiline_string> language extension is only supprted when using \"Language VB.NET\"");
                }
            });

            try
            {
                Compile(script, assemblies, language);
            }
            catch (CompilerErrorException e)
            {
                // Adds back the header line count so errors point at lines in the script as
                // written.
                foreach (CompilerError error in e.results.Errors)
                {
                    //-- fixup the line numbers
                    error.Line += line_number;
                }
                throw;
            }
        }

        private static string VBEscapeString(string str)
        {
            return str.Replace("\"", "\"\"");
        }
    }
}
