/*
 * Compiles user-written Visual Basic decision logic at run time and runs it against application
 * data. BuildSharedAssembly generates C# source for a shared assembly and compiles it to a file;
 * its ForwardPathModules class gets one field for each distinct customised-RAG field name,
 * normalised by MakeForwardPathCompliant. CompileForwardPath then wraps the VB code in a generated
 * ForwardPathClass and compiles it in memory against that shared assembly and the shared output
 * assembly. It creates an instance with the host and caches its ForwardPath method.
 * GetForwardPathResult invokes the cached method for each application, so it yields null until a
 * compile has fully succeeded; compiler errors from either build are collected in CompileIssues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using System.Reflection;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.StoredProcedure;
using ForwardPathSharedOutput;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Licensing.Client;
using System.Xml.XPath;
using System.Web;
using System.Xml.Schema;
using System.Drawing.Imaging;
using System.Data.Common;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Holds the state of one compilation: the instance, its cached method and the issue list are
    /// replaced on each CompileForwardPath call, so one instance serves one script at a time.
    /// </summary>
    public class ForwardPathLogic
    {
        /// <summary>
        /// Cleared at the start of each build and filled only when compilation reports errors.
        /// </summary>
        private List<String> _compileissues = new List<String>();
        /// <summary>
        /// Added to compiler line numbers so they refer to the user's own code; it starts at -2 and
        /// is overwritten by BuildForwardPathCodeEx, and BuildSharedAssembly uses whatever value it
        /// holds at that moment.
        /// </summary>
        int _linenumberoffset = -2;

        public List<string> CompileIssues
        {
            get { return _compileissues; }
            set { _compileissues = value; }
        }
        
        /// <summary>
        /// True only after the VB compile, the instance creation and the method lookup have all
        /// succeeded.
        /// </summary>
        private bool _lastcompilesuccess;

        public bool CompileSuccess
        {
            get { return _lastcompilesuccess; }
        }


        private Assembly _forwardpathassembly;
        private ForwardPathSharedOutput.IForwardPathScript _forwardpathobjectinstance;

        /// <summary>
        /// The reflected ForwardPath method; GetForwardPathResult treats null here as "nothing
        /// compiled".
        /// </summary>
        private System.Reflection.MethodInfo _fowardpathmethod;

        /// <summary>
        /// Passed to the generated class constructor, which hands it to ForwardPathScriptBase.
        /// </summary>
        private readonly IForwardPathHost _host = new ForwardPathHost();


        public IForwardPathScript ScriptInstance
        {
            get { return _forwardpathobjectinstance; }
        }

        /// <summary>
        /// Returns a minimal VB function with the signature the wrapper class expects: named
        /// ForwardPath and taking one application argument.
        /// </summary>
        public string GetSampleCode()
        {
            StringBuilder newcode = new StringBuilder();
            newcode.Append("Public Function ForwardPath(ByVal currentApplication As ForwardPathApplication) As String" + System.Environment.NewLine);
            newcode.Append("ForwardPath = \"MyResult\"" + System.Environment.NewLine);
            newcode.Append("End Function" + System.Environment.NewLine);

            return newcode.ToString();
        }    

        /// <summary>
        /// Builds the forward path code ex.
        /// </summary>
        /// <param name="vbsourcecode">The vbsourcecode.</param>
        /// <returns></returns>
        private string BuildForwardPathCodeEx(string vbsourcecode)
        {
            // Wraps the user's VB source in a class that imports the shared namespaces, inherits
            // ForwardPathScriptBase, implements IForwardPathScript and takes the host in its
            // constructor.
            var newcode = new StringBuilder();


            // Kept only to measure the header's line count; the identical text is appended below,
            // so both copies must be changed together or reported line numbers drift.
            var outputheader = @"
Imports System
Imports System.Collections.Generic
Imports System.Linq
Imports System.Text
Imports ForwardPathSharedApp
Imports ForwardPathSharedOutput

Imports Output = ForwardPathSharedOutput.ForwardPathReportOutput

Public Class ForwardPathClass
    Inherits ForwardPathScriptBase
    Implements IForwardPathScript

    Public Sub New(host As IForwardPathHost)
        MyBase.New(host)
    End Sub
";

            _linenumberoffset = (outputheader.Split('\n').Length) * -1;

            newcode.AppendLine(@"
Imports System
Imports System.Collections.Generic
Imports System.Linq
Imports System.Text
Imports ForwardPathSharedApp
Imports ForwardPathSharedOutput

Imports Output = ForwardPathSharedOutput.ForwardPathReportOutput

Public Class ForwardPathClass
    Inherits ForwardPathScriptBase
    Implements IForwardPathScript

    Public Sub New(host As IForwardPathHost)
        MyBase.New(host)
    End Sub
");

            // The user's code becomes members of the class, so it must consist of declarations
            // such as the ForwardPath function.
            newcode.AppendLine(vbsourcecode);

            newcode.AppendLine("End Class");

            return newcode.ToString();   
        }

        /// <summary>
        /// Makes the forward path compliant.
        /// </summary>
        /// <param name="inputmodulename">The inputmodulename.</param>
        /// <returns></returns>
        public string MakeForwardPathCompliant(string inputmodulename)
        {
            // Turns a free-text module name into an identifier; for example "Windows 7 - SP1"
            // becomes "Windows7SP1", whose upper-case form contains WINDOWS7, so "Windows7" is
            // returned.
            var modulename = inputmodulename.Trim().Replace(" ", "").Replace("-", "");

            // These four names map to fixed identifiers and return immediately, skipping the
            // remaining cleanup; "64 Bit" becomes "64BIT" and maps to "x64".
            if (modulename.ToUpper() == "64BIT")
            {
                return "x64";
            }
            else if (modulename.ToUpper().Contains("WINDOWS7"))
            {
                return "Windows7";
            }
            else if (modulename.ToUpper() == "XENAPPHOSTED/TS")
            {
                return "XenAppHosted";
            }
            else if (modulename.ToUpper().Contains("SERVER2008R2"))
            {
                return "Server2008R2";
            }

            //fix for MODULERAG suffix
            if (modulename.ToUpper().EndsWith("MODULERAG") && modulename.Substring(0, modulename.Length - 9).Length > 0)
            {
                // Strips a trailing "ModuleRAG" (9 characters), compared without case, only when
                // something remains: "AppVModuleRAG" becomes "AppV", while "ModuleRAG" alone is
                // kept.
                modulename = modulename.Substring(0, modulename.Length - 9);
            }

            //Checking all accepted forward path characters

            string templicensefeature = modulename;

            //remove bad characters
            templicensefeature = templicensefeature.Replace("/", "");
            templicensefeature = templicensefeature.Replace("-", "");
            templicensefeature = templicensefeature.Replace(",", "");
            templicensefeature = templicensefeature.Replace(".", "");
            templicensefeature = templicensefeature.Replace("<", "");
            templicensefeature = templicensefeature.Replace(">", "");
            templicensefeature = templicensefeature.Replace("?", "");
            templicensefeature = templicensefeature.Replace(":", "");
            templicensefeature = templicensefeature.Replace(";", "");
            templicensefeature = templicensefeature.Replace("#", "");
            templicensefeature = templicensefeature.Replace("+", "");
            templicensefeature = templicensefeature.Replace("&", "");
            templicensefeature = templicensefeature.Replace("*", "");
            templicensefeature = templicensefeature.Replace("(", "");
            templicensefeature = templicensefeature.Replace(")", "");
            templicensefeature = templicensefeature.Replace("^", "");
            templicensefeature = templicensefeature.Replace("%", "");
            templicensefeature = templicensefeature.Replace("$", "");
            templicensefeature = templicensefeature.Replace("£", "");
            // After the listed punctuation is removed, other characters outside it pass through
            // unchanged.
            templicensefeature = templicensefeature.Replace("!", "");

            //check if it's the culprit
            if (templicensefeature.ToUpper().StartsWith("0") || templicensefeature.ToUpper().StartsWith("1") ||
                templicensefeature.ToUpper().StartsWith("2") || templicensefeature.ToUpper().StartsWith("3") ||
                templicensefeature.ToUpper().StartsWith("4") || templicensefeature.ToUpper().StartsWith("5") ||
                templicensefeature.ToUpper().StartsWith("6") || templicensefeature.ToUpper().StartsWith("7") ||
                templicensefeature.ToUpper().StartsWith("8") || templicensefeature.ToUpper().StartsWith("9"))
            {
                // An identifier cannot begin with a digit, so one is prefixed: "3rdParty" becomes
                // "x3rdParty".
                templicensefeature = "x" + templicensefeature;
            }

            return templicensefeature;
        }

        /// <summary>
        /// Produces C# source for the ForwardPathSharedApp namespace; the customised-RAG field
        /// names from the application details become public ForwardPathModule fields that user
        /// scripts reach through Application.Modules.
        /// </summary>
        public string ConstructSharedAssemblySource(List<ForwardPathGenericObject> singleapplicationdetails)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(@"
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using ForwardPathSharedOutput;

namespace ForwardPathSharedApp
{
    public class ForwardPathModules
    {
");

            // Only CustomisedRAG entries contribute; names are normalised first and then
            // de-duplicated ignoring case, so "Windows 7" and "WINDOWS7" yield a single Windows7
            // field.
            string[] uniquemodules = singleapplicationdetails.Cast<ForwardPathGenericObject>().Where(fwobj => fwobj.FieldType == ForwardPathGenericObject.ForwardPathFieldType.CustomisedRAG)
                                                               .Select(fwobj => new
                                                               {
                                                                   forwardobject = fwobj,
                                                                   forwardpathcompliantfieldname = MakeForwardPathCompliant(fwobj.FieldName)
                                                               }).Select(a => a.forwardpathcompliantfieldname).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();




            foreach (var element in uniquemodules)
            {
                // Each normalised name is emitted verbatim as a field name, so an empty result or
                // a reserved word here surfaces as a compile error of the shared assembly.
                sb.AppendLine($"public ForwardPathModule {element} = new ForwardPathModule();");
            }

            sb.AppendLine();

            // Closes ForwardPathModules and appends the fixed Application, ForwardPathMOE and
            // ForwardPathIntegration classes that the generated VB code works against.
            sb.Append(@"
        //public ForwardPathModule x64 = new ForwardPathModule();
        //public ForwardPathModule VistaSP2 = new ForwardPathModule();
        //public ForwardPathModule Windows7 = new ForwardPathModule();
        //public ForwardPathModule XPSP3 = new ForwardPathModule();
        //public ForwardPathModule Interoperability = new ForwardPathModule();
        //public ForwardPathModule XenAppHosted = new ForwardPathModule();
        //public ForwardPathModule Server2003SP2 = new ForwardPathModule();
        //public ForwardPathModule Server2008R2 = new ForwardPathModule();
        //public ForwardPathModule AppV = new ForwardPathModule();
        //public ForwardPathModule XenAppStreamed = new ForwardPathModule();
        //public ForwardPathModule IE = new ForwardPathModule();
        //public ForwardPathModule Server2008SP2 = new ForwardPathModule();
        //public ForwardPathModule AppVServer = new ForwardPathModule();
    }

    public class Application
    {
        public string Name;
        public string Manufacturer;
        public string Version;
        public string Source;
        public string SourcePath;
        public RAG Complexity;
        public RAG Overall;

        public readonly List<string> Groups = new List<string>();
        public List<TriggeredRule> TriggeredRules = new List<TriggeredRule>();
        public ForwardPathModules Modules = new ForwardPathModules();
        public ForwardPathIntegration Integration = new ForwardPathIntegration();

        public bool HasTriggeredRule(string RuleIdentifier)
        {
            if (TriggeredRules != null)
            {
                foreach (TriggeredRule singlerule in TriggeredRules)
                {
                    if (singlerule.Identifier.ToUpper() == RuleIdentifier.ToUpper())
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                throw new Exception(""The Application does not contain any Triggered Rule data."");
            }
        }
    }

    public class ForwardPathMOE
    {
        public ForwardPathPackage Package = new ForwardPathPackage();
        public List<TargetedUser> Users = new List<TargetedUser>();
        public List<TargetedComputer> Computers = new List<TargetedComputer>();
    }

    public class ForwardPathIntegration
    {
        public ForwardPathMOE MOE = new ForwardPathMOE();
    }
}
");

            return sb.ToString();
        }

        /// <summary>
        /// Compiles the generated C# to a file at the given path, optionally referencing the shared
        /// output assembly; it returns false and fills CompileIssues on any compiler error.
        /// </summary>
        public bool BuildSharedAssembly(string sharedobjectassemblypath, string sharedoutputassemblypath, List<ForwardPathGenericObject> singleapplicationdetails)
        {
            CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp");
           
            _compileissues.Clear();

            CompilerParameters sharedapp_parms = new CompilerParameters();

            // The assembly is written to disk rather than kept in memory because
            // CompileForwardPath references it by path.
            sharedapp_parms.GenerateInMemory = false;
            sharedapp_parms.GenerateExecutable = false;

            sharedapp_parms.OutputAssembly = sharedobjectassemblypath;

            if (!string.IsNullOrEmpty(sharedoutputassemblypath))
            {
                sharedapp_parms.ReferencedAssemblies.Add(sharedoutputassemblypath);
            }

            string sharedassemblytext = ConstructSharedAssemblySource(singleapplicationdetails);

            // Any entry in Errors, warnings included, counts as failure here.
            CompilerResults cr_sharedresults = provider.CompileAssemblyFromSource(sharedapp_parms, new string[] { sharedassemblytext });
            if (cr_sharedresults.Errors.Count > 0)
            {
                //load errors
                foreach (CompilerError ce in cr_sharedresults.Errors)
                {
                    int linenumber = ce.Line;

                    if (linenumber > 0)
                    {
                        // Only positive line numbers are shifted; errors without a location keep
                        // their reported value.
                        linenumber = linenumber + _linenumberoffset;
                    }

                    _compileissues.Add(String.Format("Line Number: {0}, Error Number: {1}, '{2}';",
                        linenumber, ce.ErrorNumber, ce.ErrorText));
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Compiles the forward path.
        /// </summary>
        /// <param name="sharedobjectassemblypath">The shared assembly path.</param>
        /// <param name="sharedoutputassemblypath">The shared output assembly path.</param>
        /// <param name="vbsourcecode">The source code for the application logic. (use trusted source)</param>
        /// <returns></returns>
        public bool CompileForwardPath(string sharedobjectassemblypath, string sharedoutputassemblypath, string vbsourcecode)
        {
            // Cached results from the previous compile are cleared first, so a failed compile
            // leaves GetForwardPathResult returning null.
            _forwardpathassembly = null;
            _forwardpathobjectinstance = null;
            _fowardpathmethod = null;
            _lastcompilesuccess = false;
            
            string tempvbsource = vbsourcecode;

            
            //check for appvserver references - and re-written
            if (tempvbsource.ToUpper().Contains(".MODULES.APPVSERVER."))
            {
                // Rewrites references to the AppVServer module as AppV, ignoring case; the dots in
                // the pattern are regex wildcards, so any single character matches in their place.
                tempvbsource = System.Text.RegularExpressions.Regex.Replace(tempvbsource, ".modules.appvserver.", ".Modules.AppV.", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }

            Dictionary<string, string> providerOptions = new Dictionary<string, string> {{"CompilerVersion", "v4.0"}};

            // The VB provider is requested with compiler version v4.0 through the options
            // dictionary.
            CodeDomProvider provider = new Microsoft.VisualBasic.VBCodeProvider(providerOptions);

            
            CompilerParameters parms = new CompilerParameters();

            _compileissues.Clear();
            
            // The script assembly lives only in memory; only the shared assembly has a file on
            // disk.
            parms.GenerateInMemory = true;

            // System.Core is referenced because the header imports System.Linq.
            parms.ReferencedAssemblies.Add("System.Core.dll");

            if (!string.IsNullOrEmpty(sharedobjectassemblypath))
            {
                parms.ReferencedAssemblies.Add(sharedobjectassemblypath);
            }

            if (!string.IsNullOrEmpty(sharedoutputassemblypath))
            {
                parms.ReferencedAssemblies.Add(sharedoutputassemblypath);
            }

            // The wrapped source is passed as the single source unit; its line numbers include the
            // header that _linenumberoffset compensates for.
            CompilerResults cr = provider.CompileAssemblyFromSource(parms,  BuildForwardPathCodeEx(tempvbsource));

            if (cr.Errors.Count > 0)
            {
                //load errors
                foreach (CompilerError ce in cr.Errors)
                {
                    int linenumber = ce.Line;

                    if (linenumber > 0)
                    {
                        // Same shift as in BuildSharedAssembly, this time using the offset just
                        // computed by BuildForwardPathCodeEx.
                        linenumber = linenumber + _linenumberoffset;
                    }

                    _compileissues.Add(String.Format("Line Number: {0}, Error Number: {1}, '{2}';",
                        linenumber, ce.ErrorNumber, ce.ErrorText));
                }

                return false;
            }

            // Generate an instance of the newly compiled code.
            _forwardpathassembly = cr.CompiledAssembly;
            // The class name is matched ignoring case, and the host is passed as the one
            // constructor argument.
            _forwardpathobjectinstance = (IForwardPathScript)_forwardpathassembly.CreateInstance("ForwardPathClass", true, System.Reflection.BindingFlags.CreateInstance, null, new object[] { _host }, null, null);

            //Load Logic Method
            if (_forwardpathobjectinstance != null)
            {
                Type objectinstanceType = (_forwardpathobjectinstance).GetType();
                // The lookup is by name only, so the user's code must declare a public ForwardPath
                // member; without it the compile reports false with an empty issue list.
                _fowardpathmethod = objectinstanceType.GetMethod("ForwardPath");

                if (_fowardpathmethod != null)
                {
                    // Success is recorded only once the method is found, so CompileSuccess and a
                    // non-null method always agree.
                    _lastcompilesuccess = true;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;

        }

        /// <summary>
        /// Runs the cached ForwardPath method on one application object; returns null if no compile
        /// has succeeded.
        /// </summary>
        public ForwardPathReportOutput GetForwardPathResult(object customapp)
        {
            ForwardPathReportOutput resultstatement;

            if (_fowardpathmethod != null)
            {
                try
                {
                    // The result is cast to ForwardPathReportOutput, so a user function returning
                    // another type fails here and lands in the catch.
                    resultstatement = (ForwardPathReportOutput)_fowardpathmethod.Invoke(_forwardpathobjectinstance, new [] { customapp });
                }
                catch (Exception ex)
                {
                    // Failures are returned as an output whose Outcome carries the inner exception
                    // and the message, instead of being thrown to the caller.
                    resultstatement = new ForwardPathReportOutput()
                    {
                        Outcome = "Forward Path Logic Failure - Your Forward Path Logic returned a result that LanroNia was not expecting.\n" +
                                  @"RunTime Exception: " + ex.InnerException + @" " + ex.Message
                    };
                }
            }
            else
            {
                return null;
            }

            return resultstatement;
        }
    }
}
