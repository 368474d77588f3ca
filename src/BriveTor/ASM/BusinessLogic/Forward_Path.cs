/*
 * Compiles user-written forward path scripts and runs them against applications from the
 * portfolio, and also stores, activates and describes those scripts. Compiled logic is cached per
 * AppDomain, keyed by the MD5 hash of the source text. A generated assembly,
 * DynamicForwardPathSharedApp.dll under Reporting\ForwardPath, supplies the
 * ForwardPathSharedApp.Application type. Its fields and module properties are filled through
 * reflection from ForwardPathGenericObject lists and database rows, and the script's result is
 * then evaluated on that object. Result runs, shared-assembly builds and property discovery can
 * happen in a throwaway AppDomain. Inputs go into that domain as named SetData slots, the
 * *_InDomain callbacks read them back, and results come out through GetData before the domain is
 * unloaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Linq;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Properties;
using BriveTor.ASM.DataLayer.EntityLayer;
using ForwardPathSharedOutput;
using BriveTor.ASM.BusinessLogic.Objects;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Serializable matters because each DoCallBack here is given a delegate to an instance method,
    /// so this object is carried into the child AppDomain and the callback runs on a copy there.
    /// Field changes made by the callback do not come back; results return only through
    /// SetData/GetData slots.
    /// </summary>
    [System.Serializable()]
	public class ForwardPath
	{ 

		/// <summary>
		/// File name of the generated application-model assembly, resolved under GetForwardPathDir;
		/// LoadForwardPathSharedAppAssembly builds it when it is absent.
		/// </summary>
		private const string _sharedappdllfilename = @"DynamicForwardPathSharedApp.dll";
		/// <summary>
		/// File name of the shared output types assembly, resolved under GetBinDir and passed to
		/// every compile and build so scripts can reference those types.
		/// </summary>
		private const string _sharedoutputdllfilename = @"ForwardPathSharedOutput.dll";
        /// <summary>
        /// Relative folder combined with _virtualdir; for a virtual directory of C:\site\ this
        /// gives C:\site\Bin\.
        /// </summary>
        private const string _bindir = @"Bin\";
        private const string _forwardpathdir = @"Reporting\ForwardPath";
		/// <summary>
		/// Chooses the application root: the ASP.NET app path when HttpRuntime can supply it,
		/// otherwise the "virtualdir" slot of the current AppDomain, or null when neither is
		/// available.
		/// </summary>
		private static string GetVirtualDir() {
			string virtualdir = null;
			try {
				// Any use of HttpRuntime from a scheduled job or queue processor voids the full validation of the queue - by catching 
				// the NotImplementedException that results, roll back to AppDomain.CurrentDomain which is named after the virtual directory
				// at the moment (in the RuleEngine too)
				virtualdir = HttpRuntime.AppDomainAppPath;
			} catch {
				// Every child AppDomain created in this class has "virtualdir" set before its
				// callback runs, which is why this fallback finds a value there.
				virtualdir = System.AppDomain.CurrentDomain.GetData("virtualdir") as string;
			}
			return virtualdir;
		}
		/// <summary>
		/// Evaluated once per AppDomain when the type initialises, so each child domain computes
		/// its own copy from the "virtualdir" slot set by the parent; a null here makes the
		/// Path.Combine calls in GetBinDir and GetForwardPathDir throw ArgumentNullException.
		/// </summary>
		private static readonly string _virtualdir = GetVirtualDir();

		/// <summary>
		/// Cache of compiled script logic keyed by the MD5 hash of the source text; it is static,
		/// so it is per AppDomain and is lost when a child domain is unloaded, and this code only
		/// ever adds entries to it.
		/// </summary>
		private static Dictionary<string, ForwardPathLogic> _compiledlogicinstances = new Dictionary<string, ForwardPathLogic>();
		/// <summary>
		/// Guards _compiledlogicinstances; the whole check-compile-add sequence in
		/// ObtainCompiledLogicInstance runs under it.
		/// </summary>
		private static object _logiclock = new object();

		/// <summary>
		/// Chooses whether GetForwardPathResult and GetForwardPathResultForApplicationList run
		/// scripts in a fresh child AppDomain or in this one; the list variant throws
		/// NotImplementedException when it is false.
		/// </summary>
		private bool UsingSeparateAppdomain = true;

		/// <summary>
		/// Folder that holds ForwardPathSharedOutput.dll; depends on _virtualdir being non-null.
		/// </summary>
		private static string GetBinDir() {
            return Path.Combine(_virtualdir, _bindir);
        }
        /// <summary>
        /// Folder that holds the generated shared application assembly; for a virtual directory of
        /// C:\site\ this is C:\site\Reporting\ForwardPath.
        /// </summary>
        private static string GetForwardPathDir() {
			return Path.Combine(_virtualdir, _forwardpathdir);
        }


        //This method tries to get the Script Logic from the compiled logic container
        //If the logic is not found then it tries to compile it using the directories 
        //that are set up.  It relies on the shared app code provided on the disk to
        //precompile the logic
        public ForwardPathLogic ObtainCompiledLogicInstance(string sourcecode) {
            // Identical source text maps to one key and one compiled instance; any change to the
            // text, even whitespace, produces a new key and a new compilation.
            string md5 = MD5Utility.GetHashString(sourcecode);

			string fwpDir = GetForwardPathDir();
            string sharedappfile = Path.Combine(fwpDir, _sharedappdllfilename);
			string sharedoutputfile = Path.Combine(GetBinDir(), _sharedoutputdllfilename);

			// The compile happens while the lock is held, so concurrent callers with the same
			// source wait and then take the cached instance rather than compiling it twice.
			lock(_logiclock) {
				if(_compiledlogicinstances.ContainsKey(md5)) return _compiledlogicinstances[md5];
				ForwardPathLogic logic = new ForwardPathLogic();
				// The boolean returned by CompileForwardPath is not checked, so the instance is
				// cached whatever its outcome; callers read CompileSuccess before asking it for a
				// result.
				logic.CompileForwardPath(sharedappfile, sharedoutputfile, sourcecode);
				_compiledlogicinstances.Add(md5, logic);
				return logic;
			}
		}

        /// <summary>
        /// Builds the shared application assembly from one application's generic field list, either
        /// in this domain or, when separateappdomain is true, inside a temporary AppDomain that is
        /// always unloaded afterwards.
        /// </summary>
        public void BuildSharedAssembly(List<ForwardPathGenericObject> singleapplication, bool separateappdomain = false) {
            if (separateappdomain) {
                AppDomainSetup domaininfo = new AppDomainSetup();
                domaininfo.ApplicationBase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin");
                // The child domain's ApplicationBase is the current base directory's bin folder,
                // so probing for this class's own assembly happens there.
                AppDomain domain = AppDomain.CreateDomain("forwardpathDomain", null, domaininfo);
                try {
                    // Slot values crossing into another AppDomain must be serializable;
                    // BuildSharedAssembly_InDomain reads this list back under the same
                    // "appdetails" key.
                    domain.SetData("appdetails", singleapplication);
                    // Sets "virtualdir" before the callback so _virtualdir resolves in the child
                    // domain when this type initialises there.
                    domain.SetData("virtualdir", HttpRuntime.AppDomainAppPath);
                    domain.DoCallBack(new CrossAppDomainDelegate(BuildSharedAssembly_InDomain));
                }
                finally {
                    // Unloading in finally drops the child domain and everything loaded into it
                    // even when the build throws; an assembly cannot be released from a domain any
                    // other way.
                    AppDomain.Unload(domain);
                }
            } else {
                BuildSharedAssemblyInternal(singleapplication);
            }
        }

        /// <summary>
        /// Runs inside the child domain; the as-cast gives null when the slot is missing or holds
        /// another type, and that null is passed on to the build unchanged.
        /// </summary>
        private void BuildSharedAssembly_InDomain() {
            List<ForwardPathGenericObject> singleapplication = AppDomain.CurrentDomain.GetData("appdetails") as List<ForwardPathGenericObject>;
            BuildSharedAssemblyInternal(singleapplication);
        }

        /// <summary>
        /// Creates a fresh ForwardPathLogic and asks it to build the shared application assembly at
        /// the ForwardPath path against the shared output assembly in Bin; on failure it throws
        /// with all compile issues joined one per line.
        /// </summary>
        private void BuildSharedAssemblyInternal(List<ForwardPathGenericObject> singleapplication) {
            ForwardPathLogic logic = new ForwardPathLogic();
            string fwpDir = GetForwardPathDir();
            string sharedappfile = Path.Combine(fwpDir, _sharedappdllfilename);
			string sharedoutputfile = Path.Combine(GetBinDir(), _sharedoutputdllfilename);
            if (!logic.BuildSharedAssembly(sharedappfile, sharedoutputfile, singleapplication)) {
                // Collects every compile issue into one message, e.g. two issues "a" and "b" give
                // "a" + NewLine + "b" + NewLine after the fixed prefix.
                string errorstring = "";
                foreach (string s in logic.CompileIssues) {
                    errorstring += s + System.Environment.NewLine;
                }
                throw new Exception("Shared Assembly Compilation Failure: " + errorstring);
            }
        }

		/// <summary>
		/// The host's Transaction must be set before Initialize so that script initialisation can
		/// already use the database; a null script is simply ignored, and a host of another type
		/// than ForwardPathHost throws InvalidCastException.
		/// </summary>
		private void InitForwardPathScript(Transaction tr, IForwardPathScript script) {
			if(script == null) return;

			((ForwardPathHost)script.Host).Transaction = tr;
			script.Initialize();
		}

		/// <summary>
		/// Runs a compiled script over a set of outputs. The order is: initialise with the
		/// transaction, produce the outputs, gather their report groups, process each group,
		/// recompute column summaries, then signal completion. The argument checks sit outside the
		/// try and are thrown as they are; anything thrown later is wrapped in an
		/// ApplicationException carrying the resource message with the original as inner exception.
		/// </summary>
		private void ExecuteForwardPathScript(Transaction transaction, IForwardPathScript script, Func<IEnumerable<ForwardPathReportOutput>> getOutputObjects) {
			// Null arguments fail fast with ArgumentNullException, before the script is touched.
			if(transaction == null) throw new ArgumentNullException("transaction");
			if(script == null) throw new ArgumentNullException("script");
			if(getOutputObjects == null) throw new ArgumentNullException("getOutputObjects");

			// Initialize the ForwardPath host with the provided transaction
			// and initialize the script.
			try {

				// Initialisation runs before getOutputObjects because the callers' delegates
				// evaluate the script per application and need the host's transaction already set.
				InitForwardPathScript(transaction, script);

				// Obtain the output objects either from an anonymous method or a
				// statically built list.
				IEnumerable<ForwardPathReportOutput> output = getOutputObjects();

				// Ensure that the starting groups are added to the groups table.
				// If an output has no groups, give it string.Empty then make sure
				// the group is included.
				Dictionary<string, ForwardPathReportGroup> groups = new Dictionary<string, ForwardPathReportGroup>();
				// Example: outputs whose groups are {"A"}, {} and {"A","B"} yield three dictionary
				// entries "A", "" and "B", and the second output is itself changed to carry the ""
				// group.
				foreach(ForwardPathReportOutput item in output) {
					// This mutates the output object itself, so every output leaves here with at
					// least one group, even if it had none.
					if(item.ReportGroups.Count == 0) item.ReportGroups.Add(string.Empty);
					foreach(string group in item.ReportGroups) {
						// The dictionary removes duplicates, so a group named by several outputs
						// becomes a single ForwardPathReportGroup.
						if(!groups.ContainsKey(group)) {
							groups.Add(group, new ForwardPathReportGroup(group));
						}
					}
				}

				// Add the groups to the settings
				script.Settings.Groups.Clear();
				foreach(ForwardPathReportGroup group in groups.Values) {
					script.Settings.Groups.Add(group);
				}

				// Call ProcessGroup for each group and process each group with
				// the script.
				foreach(ForwardPathReportGroup group in script.Settings.Groups) {
					// Each group is handed to the script once, after the Groups list is complete,
					// so ProcessGroup can fill in the group's columns, which the summary step
					// reads next.
					script.ProcessGroup(group);
				}

				// The summary must be cleared before they can be added again
				// with updated values. If the summary is not cleared, they will
				// keep getting added multiple times, resulting in multiple
				// totals being displayed.
				script.Settings.Summary.Clear();

				// Grab all of the column names into a single string. Also add
				// the Group column. Retrieve the distinct array of column names.
				// Then, retrieve the summary values for each column from the
				// script.
				var cols = groups.Values.SelectMany(g => g.Columns.Keys, (g, c) => c).Union(new[] { "Group" });
				foreach(string s in cols.Distinct()) {
					// The script decides each column's summary text; null or empty means no
					// summary is stored for that column.
					string summary = script.GetGroupColumnSummary(s);
					if(!string.IsNullOrEmpty(summary)) {
						script.Settings.Summary[s].Value = summary;
					}
				}

				// Completion is signalled only after groups and summaries are in place, and it is
				// skipped if any earlier step throws.
				script.OnProcessingComplete();

			} catch(Exception ex) {
				throw new ApplicationException(Resources.ForwardPathExceptionMessage, ex);
			}
		}

        /// <summary>
        /// Smoke test of the compile pipeline: compiles the built-in sample code, builds an
        /// Application instance with placeholder root values, evaluates it once and returns an
        /// output carrying only the Outcome.
        /// </summary>
        public ForwardPathReportOutput TestForwardPathCompile(Transaction tr, string Token, int? selectionId)
        {
            // A fresh, uncached ForwardPathLogic is used so the test does not touch
            // _compiledlogicinstances.
            ForwardPathLogic testforwardpathcompile = new ForwardPathLogic();
            string fwpDir = GetForwardPathDir();
            string sharedappfile = Path.Combine(fwpDir, _sharedappdllfilename);
			string sharedoutputfile = Path.Combine(GetBinDir(), _sharedoutputdllfilename);

			string testlogic = testforwardpathcompile.GetSampleCode();
			// When the sample does not compile, no assembly is loaded and the caller gets only the
			// fixed "Compilation Failed." outcome.
			if (testforwardpathcompile.CompileForwardPath(sharedappfile, sharedoutputfile, testlogic))
			{
                //Load the single object/DLL that is part of the Shared code base but is generated on demand.
                Assembly fwpsharedapp = LoadForwardPathSharedAppAssembly(tr, selectionId);

				//Create an instance of the shared app object for later passing into the Forward Path Object.
				object fwpobj = CreateFwpSharedAppObjectInstance(fwpsharedapp);

				//Set the application level Root fields first
				SetFwpSharedAppRootProperty(fwpobj, "Name", "Test");
				// Each root field is set separately; a field the generated Application type lacks
				// is skipped silently because SetFwpSharedAppRootProperty then returns false.
				SetFwpSharedAppRootProperty(fwpobj, "Source", "Test");
				SetFwpSharedAppRootProperty(fwpobj, "Manufacturer", "Test");
				SetFwpSharedAppRootProperty(fwpobj, "Version", "Test");

                //Obtain the Forward Path Result into the ForwardPathResult Validation Structure
                ForwardPathReportOutput fwpinstanceresult;
                try {
                    // The script's host gets the caller's transaction before the result is
                    // requested, as in ExecuteForwardPathScript.
                    InitForwardPathScript(tr, testforwardpathcompile.ScriptInstance);
                    ForwardPathReportOutput forwardpathresultobject = testforwardpathcompile.GetForwardPathResult(fwpobj);
                    // Only Outcome is copied into a new output object, so every other value the
                    // script produced is left out of the returned result.
                    fwpinstanceresult = new ForwardPathReportOutput();
                    fwpinstanceresult.Outcome = forwardpathresultobject.Outcome;
                    // Completion is signalled only when evaluation succeeded; any failure is
                    // rewrapped with the resource message.
                    testforwardpathcompile.ScriptInstance.OnProcessingComplete();
                } catch(Exception ex) {
                    throw new ApplicationException(Resources.ForwardPathExceptionMessage, ex);
                }
                return fwpinstanceresult;
            }
            else
            {
                ForwardPathReportOutput fwpinstanceresult = new ForwardPathReportOutput();
                fwpinstanceresult.Outcome = "Compilation Failed.";
                return fwpinstanceresult;
            }
        }
        
        /// <summary>
        /// Maps a stored numeric RAG code to the RAG enum. Null, empty or whitespace-only text
        /// gives Unknown. A five-character value is read from its last two characters, and any
        /// other length is parsed whole; Int32.Parse throws FormatException for non-numeric text.
        /// Codes 0, -1 and 40 give Unknown, 5 and 20 give Amber, 10 and 30 give Green, and every
        /// other number gives Red.
        /// </summary>
        private ForwardPathSharedOutput.RAG ResolveRAGValue(string ragvalue)
        {
            int intvalue = 0; 
            if (ragvalue == null) return ForwardPathSharedOutput.RAG.Unknown;
            if (ragvalue.Trim() != "") {
                //clever way to handle the 0 (case difference) colour
                if (ragvalue.Length == 5) {
                    // Example: "xyz20" has length 5, so "20" is taken from index 3 and parsed to
                    // 20, which maps to Amber.
                    string realvalue = ragvalue.Substring(3,2);
                    intvalue = Int32.Parse(realvalue);
                } else { 
                    // Example: "-1" is parsed whole and maps to Unknown; "99" is parsed whole and
                    // falls to the default, Red.
                    intvalue = Int32.Parse(ragvalue);
                }
                switch (intvalue)   
                {   
                    case 0:   
                        return ForwardPathSharedOutput.RAG.Unknown;   
                   case -1:
                        return ForwardPathSharedOutput.RAG.Unknown;
                    case 5:
                        return ForwardPathSharedOutput.RAG.Amber;
                    case 10:
                        return ForwardPathSharedOutput.RAG.Green;
                    case 30:
                        return ForwardPathSharedOutput.RAG.Green;
                    case 20:
                        return ForwardPathSharedOutput.RAG.Amber;
                    case 40:
                        return ForwardPathSharedOutput.RAG.Unknown;
                    default:
                        return ForwardPathSharedOutput.RAG.Red;
                }   
            }
            return ForwardPathSharedOutput.RAG.Unknown;
        }

        /// <summary>
        /// Filters the dataset's "Table1" by application_id and returns a row only when exactly one
        /// matches; no match or several matches both give null.
        /// </summary>
        private DataRow GetActionNameDataRow(int application_id, DataSet actiondataset) {
            DataRow[] rows = actiondataset.Tables["Table1"].Select("application_id = " + application_id.ToString());
            if (rows.Length == 1) {
                return rows[0];
            }
            return null;
        }

        /// <summary>
        /// Checks whether the row's table has a column of that name; it says nothing about the
        /// row's value, and the table is required to exist.
        /// </summary>
        private bool RowExists(DataRow row, string columnName) {
            if (row.Table.Columns[columnName] != null) {
                return true;
            }
            return false;
        }

		//Load the object/DLL that is part of the Shared code base but is generated on demand.
        private Assembly LoadForwardPathSharedAppAssembly(Transaction tr, int? selectionId) {
            try {
				string fwpDir = GetForwardPathDir();
				string sharedapp = Path.Combine(fwpDir, _sharedappdllfilename);
                //Try building the shared application code in case the account has been changed since datasync
                if (!System.IO.File.Exists(sharedapp)) {
                    // The build runs in the current domain, because
                    // BuildSharedAssemblyFromPortfolioSample calls BuildSharedAssembly with its
                    // default of no separate domain, and it needs tr to read the portfolio.
                    BuildSharedAssemblyFromPortfolioSample(tr, selectionId);
                }
                // LoadFrom locks in whatever file is there now; once loaded, the assembly stays in
                // this AppDomain until the domain is unloaded.
                return Assembly.LoadFrom(sharedapp);
            } catch (Exception e) {
                throw new Exception("Unable to Load the Forward Path Shared Application Assembly, due to the following exception: " + e.Message);
            }
        }

        /// <summary>
        /// Builds the shared assembly from the first application of the user's selection, or from a
        /// single placeholder application when the selection yields none; it throws if even the
        /// placeholder yields nothing.
        /// </summary>
        private void BuildSharedAssemblyFromPortfolioSample(Transaction tr, int? selectionId) {
            Dictionary<int, List<ForwardPathGenericObject>> portfoliosample = GetPortfolioSample(tr, selectionId);
            // An empty dictionary means no application produced any detail rows for the selection.
            if (portfoliosample.Values.Count == 0) {
                portfoliosample = GenerateSingleFakeApplication(tr);
            }
            if (portfoliosample.Values.Count > 0) {
                List<ForwardPathGenericObject> sampleapplication = new List<ForwardPathGenericObject>();
                // Takes the first value the dictionary enumerates and stops; one application's
                // field list is enough to shape the generated types.
                foreach (List<ForwardPathGenericObject> adetails in portfoliosample.Values) {
                    sampleapplication = adetails;
                    break;
                }
                this.BuildSharedAssembly(sampleapplication);
            } else {
                throw new Exception("Unable to generate the Forward Path Shared Assembly because the there were no applications loaded.");
            }
        }

        /// <summary>
        /// Same fallback as BuildSharedAssemblyFromPortfolioSample, but it returns the first
        /// application's field list, or null when even the placeholder produced none.
        /// </summary>
        private List<ForwardPathGenericObject> GetAppDetailsSample(Transaction tr, int? selectionId) {
            Dictionary<int, List<ForwardPathGenericObject>> portfoliosample = GetPortfolioSample(tr, selectionId);
            if (portfoliosample.Values.Count == 0) {
                portfoliosample = GenerateSingleFakeApplication(tr);
            }
            return portfoliosample.Values.FirstOrDefault();
        }

        //Create an instance of the FWP Shared App Object
        private object CreateFwpSharedAppObjectInstance(Assembly fwsharedapp){
            try {
                object fwpobject = fwsharedapp.CreateInstance("ForwardPathSharedApp.Application");
                return fwpobject;
            } catch (Exception e) {
                throw new Exception("Unable to create the Forward Path Shared Application Instance, due to the following exception: " + e.Message);
            }
        }

        //Set the application level fields.  They have to be set individually because the signature
        //of this method requires a string rather than a list of objects
        private bool SetFwpSharedAppRootProperty(object fwpobjectinstance, string PropertyName, object value) {
            try {
                Type tget = fwpobjectinstance.GetType();
                FieldInfo ftstProp = tget.GetField(PropertyName);
                if(ftstProp != null) {
                    ftstProp.SetValue(fwpobjectinstance, value);
                } else {
                    return false;
                }
                return true;
            } catch (Exception e) {
				throw new Exception(
					"Unable to set the Forward Path Shared Application Root Property, with details: PropertyName: " + PropertyName + " Value: " +
						value.ToString() + " Due to the following Exception: " + e.Message);
            }
        }

        //Get an instance of the Module containing the the Field that you are interested in
        private void GetFwpSharedAppModuleProperty(object fwpObject, string modulename, string propertyName, out object moduleInstance, out PropertyInfo moduleProperty)
		{
			// Fails fast on a null object; a missing "Modules" field would instead surface as a
			// NullReferenceException on the next steps.
			if (fwpObject == null) throw new ArgumentNullException("fwpObject");

            Type fwptype = fwpObject.GetType();
            FieldInfo modulefield = fwptype.GetField("Modules");
            object modobj = modulefield.GetValue(fwpObject);
            Type modtype = modobj.GetType();
            FieldInfo fieldModule = modtype.GetField(modulename);
            if(fieldModule != null) {
                moduleInstance = fieldModule.GetValue(modobj);
                Type moduletype = moduleInstance.GetType();
				moduleProperty = moduletype.GetProperty(propertyName);
            } else {
                moduleInstance = moduleProperty = null;
            }
        }

        //Poke the Shared App Module RAG
        private bool SetFwpSharedAppModuleRAG(object fwpobjectinstance, string modulename, string typeofrag, string ragvalue)
        {
            try {
                object itemInstance;
                PropertyInfo ftstProp;
                GetFwpSharedAppModuleProperty(fwpobjectinstance, modulename, typeofrag, out itemInstance, out ftstProp);
                if(ftstProp != null) {
                    // The enum name is parsed case-sensitively against the RAG type referenced
                    // here, so the property's type must be that same RAG type for SetValue to
                    // accept it.
                    ftstProp.SetValue(itemInstance, Enum.Parse(typeof(RAG), ragvalue), null);
                } else {
                    return false;
                }
                return true;
            } catch (Exception e) {
				throw new Exception(
					"Unable to Set the Forward Path Shared Application Module RAG, with details: ModuleName: " + modulename + " TypeOfRAG: " + typeofrag + 
						" RagValue: " + ragvalue + ", due to the following exception: " + e.Message);
            }
        }


        /// <summary>
        /// Fills a module's Images list from the two cached tables. Each image row for this
        /// application and module identifier becomes a TargetImage, and its prior images are
        /// matched on identifier, application and image id. It returns false when the module field
        /// is missing.
        /// </summary>
        private bool AddFwpSharedAppModuleImages(
			Assembly fwsharedapp, 
			object fwpobjectinstance, 
			string modulename, 
			int sticky_app_id, 
			Transaction tr, 
			string moduleidentifier, 
			DataTable cachedImagedata, 
			DataTable cachedPreimagedata)
        {
            try {
                // Filter for the cached image table; sticky_app_id is inserted as a number and the
                // module identifier as a quoted literal in the DataTable.Select expression.
                string whereclause = string.Format("sticky_application_id_static = {0} and identifier = '{1}'", sticky_app_id, moduleidentifier);
                DataRow[] imagerows = cachedImagedata.Select(whereclause);

                object itemInstance;
                PropertyInfo ftstProp;
                GetFwpSharedAppModuleProperty(fwpobjectinstance, modulename, "Images", out itemInstance, out ftstProp);
                if(itemInstance == null) return false;
                // The Images list is read from the module instance, so items are appended to
                // whatever that list already holds.
                object listobj = ftstProp.GetValue(itemInstance, null);
                Type ltype = listobj.GetType();

                foreach (DataRow imagerow in imagerows) {
                    TargetImage targetimage = new TargetImage();
                    targetimage.Name = imagerow["post_image_name"].ToString();
                    targetimage.DefaultPriorImage = imagerow["pre_image_name"].ToString();
					// chart_rag becomes the image's RAG and after_action its ActionRAG, both
					// through ResolveRAGValue, so empty cells become Unknown.
					targetimage.RAG = this.ResolveRAGValue(imagerow["chart_rag"].ToString());
					targetimage.ActionRAG = this.ResolveRAGValue(imagerow["after_action"].ToString());

                    string subclause = string.Format("identifier = '{0}' and sticky_application_id_static = {1} and image_id_static = {2}",moduleidentifier, 
                        sticky_app_id,imagerow["image_id_static"]);

                    // Prior images are narrowed by image_id_static as well, so each target image
                    // receives only the prior images recorded for it.
                    DataRow[] prerows = cachedPreimagedata.Select(subclause);
                    foreach (DataRow row in prerows) {
                        PriorImage priorimg = new PriorImage();
                        priorimg.Name = row["pre_image_name"].ToString();
						priorimg.RAG = this.ResolveRAGValue(row["chart_rag"].ToString());
						priorimg.ActionRAG = this.ResolveRAGValue(row["after_action"].ToString());
                        targetimage.PriorImages.Add(priorimg);
                    }
                    // Add is invoked through reflection because the list belongs to the
                    // dynamically loaded type; the TargetImage argument must match the list's
                    // element type, or Invoke throws.
                    MethodInfo addmethod = ltype.GetMethod("Add");
					addmethod.Invoke(listobj, new object[] { targetimage });
                }
                return true;
            } catch (Exception e) {
				throw new Exception(
					"Unable to Add the Shared Application Modules Images, with details: ModuleName: " + modulename + " Sticky App ID: " + 
						sticky_app_id.ToString() + ", due to the following exception: " + e.Message);
            }
        }

        //Poke the Module Action Name
        private bool SetFwpSharedAppModuleActionName(object fwpobjectinstance, string modulename, string actionname)
        {
            try {
                object itemInstance;
                PropertyInfo ftstProp;
                GetFwpSharedAppModuleProperty(fwpobjectinstance, modulename, "ActionName", out itemInstance, out ftstProp);
                if(ftstProp != null) {
                    ftstProp.SetValue(itemInstance, actionname, null);
                } else {
                    return false;
                }
                return true;
            } catch (Exception e) {
				throw new Exception(
					"Unable to Set the Forward Path Shared Application Module Action Name, with details: ModuleName: " + modulename + " ActionMame: " +
						actionname + ", due to the following exception: " + e.Message);
            }
        }

        //Set the package level Root fields first
        private bool SetFwpSharedAppPackageProperty(object fwpobjectinstance, string propertyname, object value) {
            try {                
                Type fwptype = fwpobjectinstance.GetType();
                FieldInfo integrationfield = fwptype.GetField("Integration");
                object intobj = integrationfield.GetValue(fwpobjectinstance);
                Type inttype = intobj.GetType();
                FieldInfo moefield = inttype.GetField("MOE");
                object moeobj = moefield.GetValue(intobj);
                Type moetype = moeobj.GetType();
                FieldInfo packagefield = moetype.GetField("Package");
                object pkgobj = packagefield.GetValue(moeobj);
                Type pkgtype = pkgobj.GetType();
                FieldInfo ftstProp = pkgtype.GetField(propertyname);
                if(ftstProp != null) {
                    ftstProp.SetValue(pkgobj, value);
                } else {
                    return false;
                }
                return true;
            } catch (Exception e) {
				throw new Exception(
					"Unable to set the Forward Path Shared Application Package Property with details: PropertyName: " + propertyname + " Value: " +
						value.ToString() + " due to the following exception: " + e.Message);
            }
        }

        //Add an install item to the package object
        private void AddFwpSharedAppInstallItem(Assembly fwsharedapp, object fwpobjectinstance, string deploytype, string name, string command)
        {
            try {
                //Resolve the Table Column Field Definitions Object Type
                Type fwptype = fwpobjectinstance.GetType();
                FieldInfo integrationfield = fwptype.GetField("Integration");
                object intobj = integrationfield.GetValue(fwpobjectinstance);
                Type inttype = intobj.GetType();
                FieldInfo moefield = inttype.GetField("MOE");
                object moeobj = moefield.GetValue(intobj);
                Type moetype = moeobj.GetType();
                FieldInfo packagefield = moetype.GetField("Package");
                object pkgobj = packagefield.GetValue(moeobj);
                Type pkgtype = pkgobj.GetType();
                FieldInfo installfield = pkgtype.GetField("Installs");
                object listobj = installfield.GetValue(pkgobj);
                Type ltype = listobj.GetType();

                //Actually create the new item
                DeploymentSettings fwp_object = new DeploymentSettings();
                fwp_object.DeployType = deploytype;
                fwp_object.Name = name;
                fwp_object.Command = command;

                //Get the method and add the new item to the list
                MethodInfo addmethod = ltype.GetMethod("Add");
                addmethod.Invoke(listobj, new object[] { fwp_object });
            } catch (Exception e) {
				throw new Exception(
					"Unable to Add a Forward Path Shared Application Install Item with details: DeployType: " + deploytype + " Name: " + name + " Command: " +
						command + " due to the following exception: " + e.Message);
            }
        }

        //Add a User item to the Moe Users list
        private void AddFwpSharedAppUserItem(Assembly fwsharedapp, object fwpobjectinstance, string name, string domain, string uniquename, string username)
        {
            try {
                //Resolve the Table Column Field Definitions Object Type
                Type fwptype = fwpobjectinstance.GetType();
                FieldInfo integrationfield = fwptype.GetField("Integration");
                object intobj = integrationfield.GetValue(fwpobjectinstance);
                Type inttype = intobj.GetType();
                FieldInfo moefield = inttype.GetField("MOE");
                object moeobj = moefield.GetValue(intobj);
                Type moetype = moeobj.GetType();
                FieldInfo userfield = moetype.GetField("Users");
                object listobj = userfield.GetValue(moeobj);
                Type ltype = listobj.GetType();

                //Actually create the new item
                TargetedUser fwp_object = new TargetedUser();
                fwp_object.Name = name;
                fwp_object.Domain = domain;
                fwp_object.UniqueName = uniquename;
                fwp_object.UserName = username;

                //Get the method and add the new item to the list
                MethodInfo addmethod = ltype.GetMethod("Add");
                addmethod.Invoke(listobj, new object[] { fwp_object });
            } catch (Exception e) {
				throw new Exception(
					"Unable to Add a Forward Path Shared Application User Item with details: Name " + name + " Domain: " + domain + " UniqueName: " + 
						uniquename + " UserName: " + username + " due to the following Exception: " + e.Message);
            }
        }

        //Add a Computer Item to the Moe Computers list
        private void AddFwpSharedAppComputerItem(Assembly fwsharedapp,
		    object fwpobjectinstance, 
		    string dnsname, 
		    string name, 
		    string uniquename, 
		    string osbuildnumber, 
		    string oscsdversion, 
		    string osmajorversion, 
		    string osminorversion, 
		    string osname)
        {

            try {
                Type fwptype = fwpobjectinstance.GetType();
                FieldInfo integrationfield = fwptype.GetField("Integration");
                object intobj = integrationfield.GetValue(fwpobjectinstance);
                Type inttype = intobj.GetType();
                FieldInfo moefield = inttype.GetField("MOE");
                object moeobj = moefield.GetValue(intobj);
                Type moetype = moeobj.GetType();
                FieldInfo userfield = moetype.GetField("Computers");
                object listobj = userfield.GetValue(moeobj);
                Type ltype = listobj.GetType();

                //Actually create the new item
                TargetedComputer fwp_object = new TargetedComputer();
                fwp_object.DnsName = dnsname;
                fwp_object.Name = name;
                fwp_object.UniqueName = uniquename;
                fwp_object.OSBuildNumber = osbuildnumber;
                fwp_object.OSCSDVersion = oscsdversion;
                fwp_object.OSMajorVersion = osmajorversion;
                fwp_object.OSMinorVersion = osminorversion;
                fwp_object.OSName = osname;

                //Get the method and add the new item to the list
                MethodInfo addmethod = ltype.GetMethod("Add");
                addmethod.Invoke(listobj, new object[] { fwp_object });
            } catch (Exception e) {
				throw new Exception(
					"Unable to Add a Forward Path Shared Application Computer Item with the following details: DnsName: " + dnsname + " Name: " + name + 
						" UniqueName: " + uniquename + " OSBuildNumber: " + osbuildnumber + " OSCSDVersion: " + oscsdversion + " OSMajorVersion: " + 
						osmajorversion + " OSMinorVersion: " + osminorversion + " OSName: " + osname + " due to the following exception: " + e.Message);
            }
        }

        //Add an item to the Groups list
        private void AddFwpSharedAppGroup(object fwpObject, string group)
        {
            try {
                //Resolve the Table Column Field Definitions Object Type
                Type fwptype = fwpObject.GetType();
                FieldInfo groupfield = fwptype.GetField("Groups");
                object groupobj = groupfield.GetValue(fwpObject);
                Type grouptype = groupobj.GetType();

                //Get the method and add the new item to the list
                MethodInfo addmethod = grouptype.GetMethod("Add");
                addmethod.Invoke(groupobj, new object[] { group });
			} catch (Exception e) {
				throw new Exception(
					"Unable to Add a Forward Path Shared Application Groups with the following details: Group: '" + group +
						"' due to the following exception: " + e.Message);
            }
        }

        //Add a Triggered Rule Item to the TriggeredRules list
        private void AddFwpSharedAppTriggeredRule(Assembly fwsharedapp, object fwpobjectinstance, DataRow row)
        {
            Type fwptype = fwpobjectinstance.GetType();
            FieldInfo triggeredrulesfield = fwptype.GetField("TriggeredRules");
            object trobj = triggeredrulesfield.GetValue(fwpobjectinstance);
            Type trtype = trobj.GetType();

            ForwardPathSharedOutput.ActionComplexity complexity;
            // An unrecognised or empty complexity name falls back to ActionComplexity.Undefined
            // rather than throwing.
            if(!Enum.TryParse(row["aac.name"].ToString(), out complexity)) complexity = ForwardPathSharedOutput.ActionComplexity.Undefined;
            // OriginalRAG and CustomisedRAG both start from the same "rag" column. The four
            // (string) casts need non-null cells and throw InvalidCastException on DBNull, whereas
            // the ToString calls turn DBNull into an empty string.
            TriggeredRule fwp_object = new TriggeredRule{
                Group = row["rulegroup"].ToString(),
                Identifier = row["rule"].ToString(),
                ModuleIdentifier = row["module"].ToString(),
				OriginalRAG = ResolveRAGValue(row["rag"].ToString()),
				CustomisedRAG = ResolveRAGValue(row["rag"].ToString()),
                Name = row["name"].ToString(),
                Manifestation = row["manifestation"].ToString(),
                Remediation = row["remediation"].ToString(),
                Action = new ForwardPathSharedOutput.Action(
                    (string)row["aca.identifier"],
                    (string)row["aca.name"],
                    complexity,
                    ResolveRAGValue(row["aca.rag"].ToString()),
                    new ForwardPathSharedOutput.SubAction((string)row["acsa.identifier"], (string)row["acsa.name"]))
            };

            MethodInfo addmethod = trtype.GetMethod("Add");
            addmethod.Invoke(trobj, new object[] { fwp_object });
        }

        /// <summary>
        /// Creates an instance of the named type from the shared application assembly and lists its
        /// public fields; CreateInstance yields null for an unknown type name, which then fails in
        /// QueryFieldInfo and is rewrapped here.
        /// </summary>
        private List<KeyValuePair<string, string>> QueryFwpFieldInfo(Transaction tr, string fwptypename, int? selectionId) {
			try {
				Assembly fwsharedapp = this.LoadForwardPathSharedAppAssembly(tr, selectionId);
				object fwpobject = fwsharedapp.CreateInstance(fwptypename);
				return QueryFieldInfo(fwpobject);
			} catch(Exception e) {
				throw new Exception(
					"Unable to query the Forward Path type: " + fwptypename + " due to the following Exception: " + e.Message);
            }
        }

        //Method that takes an object and reflects its members, then strips out the name/types of all fields
        //and returns the result in a list of Name:Type pairs
        private List<KeyValuePair<string,string>> QueryFieldInfo(object objecttoquery)
        {
            Type objecttype = objecttoquery.GetType();
            List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
            MemberInfo[] tstType = objecttype.GetMembers();
            foreach (MemberInfo mi in tstType)
            {
                if (mi.MemberType.ToString() == "Field")
                {
                    FieldInfo fi = objecttype.GetField(mi.Name);
                    result.Add(new KeyValuePair<string, string>(mi.Name, fi.FieldType.ToString()));
                }
            }
            return result;
        }

        

        /// <summary>
        /// Finds a field value by name case-insensitively and returns the first match, so "Source
        /// Path" matches an entry named "source path". It throws when the name is absent, which
        /// makes every required root field mandatory for ConvertToForwardPathSharedApplication.
        /// </summary>
        private string GetForwardPathGenericObjectValue(string FieldName, List<ForwardPathGenericObject> applicationdetails)
        {
            foreach (ForwardPathGenericObject o in applicationdetails)
            {
                if (FieldName.ToUpper() == o.FieldName.ToUpper())
                {

                    return o.FieldValue;
                }
            }
            throw new Exception("GetForwardPathGenericObjectValue requested the following Field Name: " + FieldName + " but it was not found in the provided list of Forward Path Generic Objects. This can happen is the structure of the query that returns the overview dataset has changed from what Forward Path expects.");
        }

		/// <summary>
		/// Decides what data the active script needs by plain substring search of its source,
		/// case-insensitive. For example, text containing ".MOE" turns on MOE loading even if it
		/// appears only in a script comment. With no active script, MOE, triggered-rule and image
		/// loading are all turned on, and UsesGroups is left at its default.
		/// </summary>
		public ForwardPathScriptProperties GetForwardPathActiveScriptProperties(Transaction tr) {
			ForwardPathItem fwitem = this.GetActiveScript(tr);
			if(fwitem != null) {
				ForwardPathScriptProperties fwp = new ForwardPathScriptProperties();
				fwp.UsesMoeData = false;
				fwp.UsesTriggeredRules = false;
				fwp.UsesImageData = false;
				if(fwitem.Sourcecode.ToUpper().Contains(".MOE")) {
					fwp.UsesMoeData = true;
				}
				if(fwitem.Sourcecode.ToUpper().Contains(".TRIGGEREDRULES") || fwitem.Sourcecode.ToUpper().Contains("HASTRIGGEREDRULE")) {
					fwp.UsesTriggeredRules = true;
				}
				// UsesGroups is only ever set to true here; otherwise it keeps the value
				// ForwardPathScriptProperties gives it on construction.
				if(fwitem.Sourcecode.IndexOf(".Groups", StringComparison.OrdinalIgnoreCase) >= 0) fwp.UsesGroups = true;
            
				if(fwitem.Sourcecode.ToUpper().Contains(".IMAGES")) {
					fwp.UsesImageData = true;
				}
            
				return fwp;
			} else {
				return new ForwardPathScriptProperties {
					UsesMoeData = true,
					UsesTriggeredRules = true,
					UsesImageData = true
				};
			}
		}
        
		/// <summary>
		/// Builds the Application object a script will evaluate. It loads the shared assembly,
		/// creates the instance, then optionally loads MOE, triggered-rule and group data from the
		/// database according to the script properties. After that it always sets the root fields
		/// and then pokes each module's RAGs, action name and images from the generic field list.
		/// </summary>
		private object ConvertToForwardPathSharedApplication(
			Transaction tr, 
			List<ForwardPathGenericObject> applicationdetails, 
			ForwardPathScriptProperties scriptproperties, 
			DataTable cachedImagedata, 
			DataTable cachedPreimagedata, 
			int? selectionId) {
            
            //Obtain Forward Path Assembly
			Assembly fwsharedapp = LoadForwardPathSharedAppAssembly(tr, selectionId);

			//Create an instance of the shared app object for later passing into the Forward Path Object.
			object fwpobject = CreateFwpSharedAppObjectInstance(fwsharedapp);

			//This is the IF NO APP but there is a need to get the singleton - called only for tr.
			if(tr != null && int.Parse(GetForwardPathGenericObjectValue("sticky_application_id", applicationdetails)) != 0) {
				//Only if the logic uses the MOE is this block to be executed
				if(scriptproperties.UsesMoeData) {

					//Load ForwardPath Base DataSet
					DataSet applistdata = prod_forwardpath_logic.RetrieveIntegrationDataSet(tr.DBL_Transaction, int.Parse(GetForwardPathGenericObjectValue("sticky_application_id", applicationdetails)));
					// The integration dataset is read by position, so exactly four tables are
					// required: package, installs, users and target computers, in that order.
					if(applistdata.Tables.Count != 4) {
						throw new Exception("The Forward Path Integration query did not return the expected number of tables. If you have altered the query please update the Forward Path Integration retrieval method.");
					}

					//Grab the Package information
					foreach(DataRow drPackage in applistdata.Tables[0].Rows) {
						SetFwpSharedAppPackageProperty(fwpobject, "Name", drPackage["name"].ToString());
						SetFwpSharedAppPackageProperty(fwpobject, "Manufacturer", drPackage["manufacturer"].ToString());
						SetFwpSharedAppPackageProperty(fwpobject, "Version", drPackage["version"].ToString());
						SetFwpSharedAppPackageProperty(fwpobject, "SourcePath", drPackage["source_path"].ToString());
						// Convert.ToDateTime throws InvalidCastException when creation_date is
						// DBNull, and that is rewrapped by SetFwpSharedAppPackageProperty.
						SetFwpSharedAppPackageProperty(fwpobject, "CreationDate", Convert.ToDateTime(drPackage["creation_date"]));
					}

					//Grab the Install items
					foreach(DataRow drInstalls in applistdata.Tables[1].Rows) {
						AddFwpSharedAppInstallItem(fwsharedapp, fwpobject, drInstalls["deploy_type"].ToString(), drInstalls["name"].ToString(), drInstalls["command"].ToString());
					}
                
					//Grab the User items
					foreach(DataRow drUsers in applistdata.Tables[2].Rows) {
						// The name column fills both the user's Name and UserName.
						AddFwpSharedAppUserItem(fwsharedapp, fwpobject, drUsers["name"].ToString(), drUsers["domain"].ToString(), drUsers["unique_name"].ToString(), drUsers["name"].ToString());
					}
                
					//Grab the Target items
					foreach(DataRow drTargets in applistdata.Tables[3].Rows) {
						AddFwpSharedAppComputerItem(fwsharedapp, fwpobject, drTargets["dns_name"].ToString(), drTargets["name"].ToString(), drTargets["unique_name"].ToString(), drTargets["build_number"].ToString(), drTargets["csd_version"].ToString(), drTargets["major_version"].ToString(), drTargets["minor_version"].ToString(), drTargets["osname"].ToString());
					}
				}

				//Only if the logic uses TriggeredRule or HasTriggeredRule is this block to be executed
				if(scriptproperties.UsesTriggeredRules) {
					// A failure fetching triggered rules is rewrapped with only its message; a
					// failure adding one rule propagates unwrapped from
					// AddFwpSharedAppTriggeredRule.
					DataTable triggeredRules = null;
					try {
						triggeredRules = rep_report.GetTriggeredRules(tr.DBL_Transaction, int.Parse(GetForwardPathGenericObjectValue("sticky_application_id", applicationdetails)));
					} catch(Exception e) {
						throw new Exception("Unable to Get the Triggered Rules for passing into the Forward Path Application. Exception: " + e.Message);
					}
                
					if(triggeredRules != null) {
						foreach(DataRow drTriggeredRules in triggeredRules.Rows) {
							AddFwpSharedAppTriggeredRule(fwsharedapp, fwpobject, drTriggeredRules);
						}
					}
				}
            
				//Only if the logic uses GROUPS is this block to be executed
				if(scriptproperties.UsesGroups) {
					// Group names are keyed by the sticky id, not the transient application id.
					int sticky = int.Parse(GetForwardPathGenericObjectValue("sticky_application_id", applicationdetails));
					DataTable dtGroups = asm_application_group.GetApplicationGroups(tr.DBL_Transaction, sticky);
                    if (dtGroups != null) {
                        foreach (DataRow drGroups in dtGroups.Rows) {
                            AddFwpSharedAppGroup(fwpobject, drGroups["GroupName"].ToString());
                        }
                    }
				}
			}

			//Set the application level Root fields first, irrespective of if in this mode or the complete MOE mode.
			SetFwpSharedAppRootProperty(fwpobject, "Name", GetForwardPathGenericObjectValue("Application", applicationdetails));
			SetFwpSharedAppRootProperty(fwpobject, "Manufacturer", GetForwardPathGenericObjectValue("Manufacturer", applicationdetails));
			SetFwpSharedAppRootProperty(fwpobject, "Version", GetForwardPathGenericObjectValue("Version", applicationdetails));
			SetFwpSharedAppRootProperty(fwpobject, "Source", GetForwardPathGenericObjectValue("Source", applicationdetails));
			SetFwpSharedAppRootProperty(fwpobject, "SourcePath", GetForwardPathGenericObjectValue("Source Path", applicationdetails));
			// Complexity is stored as a RAG value; a stored complexity code of 5, for instance,
			// becomes Amber.
			SetFwpSharedAppRootProperty(fwpobject, "Complexity", ResolveRAGValue(GetForwardPathGenericObjectValue("application complexity", applicationdetails)));
            
            
            //Set the modular/rule objects based on the rows returned from the GetOverviewDataSet
			ForwardPathLogic fwlogic = new ForwardPathLogic();
			List<string> fwfailures = new List<string>();
			foreach(ForwardPathGenericObject item in applicationdetails) {
				// Example: an item of type CustomisedRAG with value "20" becomes "Amber" and sets
				// Modules.<compliant name>.RAG to Amber. Images are added only when the script
				// uses them and both caches were supplied.
				if(item.FieldType == ForwardPathGenericObject.ForwardPathFieldType.CustomisedRAG) {
					string fwitemname = fwlogic.MakeForwardPathCompliant(item.FieldName);
					try {
						this.SetFwpSharedAppModuleRAG(fwpobject, fwitemname, "RAG", ResolveRAGValue(item.FieldValue).ToString());
						if(scriptproperties.UsesImageData && cachedImagedata != null && cachedPreimagedata != null) {
							//Moved this so that it is isolated from the rest of the code, since it is the most useless
							//piece of data being retrieved. (this retrieves the image data)
							this.AddFwpSharedAppModuleImages(fwsharedapp, fwpobject, fwitemname, int.Parse(GetForwardPathGenericObjectValue("sticky_application_id", applicationdetails)), tr, item.FieldIdentifier, cachedImagedata, cachedPreimagedata);
						}
					} catch(Exception fwmoduleexception) {
						// A failure on one module is caught and recorded so that the remaining
						// items are still applied to the object.
						fwfailures.Add(fwmoduleexception.Message);
					}
				}
				// External RAG values go to the module's "External" property.
				if(item.FieldType == ForwardPathGenericObject.ForwardPathFieldType.ExternalRAG) {
					string fwitemname = fwlogic.MakeForwardPathCompliant(item.FieldName);
					try {
						//Poke the External RAG onto the object
						this.SetFwpSharedAppModuleRAG(fwpobject, fwitemname, "External", ResolveRAGValue(item.FieldValue).ToString());
					} catch(Exception fwmoduleexception) {
						fwfailures.Add(fwmoduleexception.Message);
					}
				}
				// Action RAG values go to the module's "ActionRAG" property.
				if(item.FieldType == ForwardPathGenericObject.ForwardPathFieldType.ActionRAG) {
					string fwitemname = fwlogic.MakeForwardPathCompliant(item.FieldName);
					try {
						//Poke the Action RAG onto the object
						this.SetFwpSharedAppModuleRAG(fwpobject, fwitemname, "ActionRAG", ResolveRAGValue(item.FieldValue).ToString());
					} catch(Exception fwmoduleexception) {
						fwfailures.Add(fwmoduleexception.Message);
					}
				}
				// ApplicationInfo items match none of these four branches and are used only
				// through the root-field lookups above.
				if(item.FieldType == ForwardPathGenericObject.ForwardPathFieldType.ActionName) {
					string fwitemname = fwlogic.MakeForwardPathCompliant(item.FieldName);
					try {
						//Poke the Action Name
						this.SetFwpSharedAppModuleActionName(fwpobject, fwitemname, item.FieldValue);
					} catch(Exception fwmoduleexception) {
						fwfailures.Add(fwmoduleexception.Message);
					}
				}
			}
			return fwpobject;
		}

		/// <summary>
		/// Converts the application in the current domain and evaluates it with the caller's
		/// compiled instance. Unlike the in-domain paths, it does not go through
		/// ExecuteForwardPathScript, so the script is not initialised with tr and no groups or
		/// summaries are processed. Conversion, including its database reads, happens even when
		/// there is no active script.
		/// </summary>
		public ForwardPathReportOutput GetForwardPathResult_Direct(
			Transaction tr, 
			ForwardPathLogic compiledinstance, 
			ForwardPathItem fwitem, 
			List<ForwardPathGenericObject> applicationdetails, 
			ForwardPathScriptProperties scriptproperties, 
			DataTable cachedImagedata, 
			DataTable cachedPreimagedata, 
			int? selectionId)
		{
			object obj = ConvertToForwardPathSharedApplication(tr, applicationdetails, scriptproperties, cachedImagedata, cachedPreimagedata, selectionId);
			var fwpresult = new ForwardPathReportOutput();
			if(fwitem != null) {
				// A cached instance may hold a failed compilation, because
				// ObtainCompiledLogicInstance caches regardless, so CompileSuccess is checked
				// before evaluating.
				if(compiledinstance.CompileSuccess) {
					fwpresult = compiledinstance.GetForwardPathResult(obj);
				} else {
					fwpresult.Outcome = "Compilation Failed - Please check your Forward Path Logic.";
				}
			} else {
				fwpresult.Outcome = "No Active Scenario.";
			}

			return fwpresult;
        }


        //Obtain the result
		private void GetForwardPathResult_InDomain() {
			// Lets assemblies already loaded in this domain be found by full name while the script
			// compiles and runs.
			System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

			ForwardPathScriptProperties scriptproperties = (ForwardPathScriptProperties)AppDomain.CurrentDomain.GetData("scriptproperties");
			List<ForwardPathGenericObject> applicationdetails = (List<ForwardPathGenericObject>)AppDomain.CurrentDomain.GetData("applicationdetails");
			// A null slot casts to null, and the compile step then uses the sample code while the
			// outcome becomes "No Active Scenario."
			ForwardPathItem fwitem = (ForwardPathItem)AppDomain.CurrentDomain.GetData("activescriptitem");

			//Because running in the context of a scheduled job, has to be based on passed in app domain database settings else the
			//connection will fail.  A fake token may be passed into forwardpath.GetForwardPathReport, so do not attempt to load
			//it from the system.
			NameValueCollection nvc = new NameValueCollection();
			nvc["ServerInstance"] = (string)AppDomain.CurrentDomain.GetData("ServerInstance");
			nvc["SQLUser"] = (string)AppDomain.CurrentDomain.GetData("SQLUser");
			nvc["SQLPassword"] = (string)AppDomain.CurrentDomain.GetData("SQLPassword");
			nvc["ASMDatabase"] = (string)AppDomain.CurrentDomain.GetData("ASMDatabase");
			// Unboxing to int throws if the slot was not set, so the parent must set every timeout
			// slot before DoCallBack.
			nvc["SQLTimeout"] = ((int)AppDomain.CurrentDomain.GetData("SQLTimeout")).ToString();
			nvc["SQLQueryTimeout"] = ((int)AppDomain.CurrentDomain.GetData("SQLQueryTimeout")).ToString();
			nvc["SQLLongRunningTimeout"] = ((int)AppDomain.CurrentDomain.GetData("SQLLongRunningTimeout")).ToString();
			nvc["BulkCopyTimeout"] = ((int)AppDomain.CurrentDomain.GetData("BulkCopyTimeout")).ToString();
			nvc["QueueProcessorLoginUser"] = (string)AppDomain.CurrentDomain.GetData("QueueProcessorLoginUser");
			nvc["QueueProcessorLoginPassword"] = (string)AppDomain.CurrentDomain.GetData("QueueProcessorLoginPassword");

			string token = (string)AppDomain.CurrentDomain.GetData("Token");

            int? selectionId = (int?)AppDomain.CurrentDomain.GetData("SelectionId");
			Transaction tr = new Transaction(new BriveTor.ASM.Common.DBConfiguration(new BriveTor.ASM.Common.DBConfig(nvc)), token);

			// The active script is compiled again in this domain, since the parent's compiled
			// cache is static and does not cross AppDomains.
			ForwardPathLogic fwlogic = this.CompileActiveScriptForwardPathOutputObject(fwitem);
			ForwardPathReportOutput result = null;
			this.ExecuteForwardPathScript(
				tr,
                fwlogic.ScriptInstance,
                () => {
                    // The result is captured through the closure; null caches mean module images
                    // are never filled on this single-application path.
                    result = this.GetForwardPathResultForApplicationDetails(
						applicationdetails,
						scriptproperties,
						fwitem,
                        fwlogic,
						null,
						null,
						tr,
                        selectionId);
					return new[] { result };
                });

			// The result and settings must be serializable for the parent to read them with
			// GetData. If ExecuteForwardPathScript throws, these slots stay unset, the handler
			// stays attached and the exception leaves through DoCallBack.
			AppDomain.CurrentDomain.SetData("forwardpathresult", result);
			AppDomain.CurrentDomain.SetData("forwardpathresult_settings", fwlogic.ScriptInstance.Settings);

			// Detach event handler, else .Net will attempt to throw it onto the wrong AppDomain
			System.AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
		}

		/// <summary>
		/// Child-domain callback for a batch: same setup as the single-application callback, but it
		/// evaluates every application list with the cached image tables and returns (details,
		/// output) pairs.
		/// </summary>
		private void GetForwardPathResultForApplicationList_InDomain() {
			System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

			ForwardPathScriptProperties scriptproperties = (ForwardPathScriptProperties)AppDomain.CurrentDomain.GetData("scriptproperties");
            List<List<ForwardPathGenericObject>> applications = (List<List<ForwardPathGenericObject>>)AppDomain.CurrentDomain.GetData("applicationdetails");
            ForwardPathItem fwitem = (ForwardPathItem)AppDomain.CurrentDomain.GetData("activescriptitem");
            DataTable cachedImagedata = (DataTable)AppDomain.CurrentDomain.GetData("cachedImagedata");
            DataTable cachedPreimagedata = (DataTable)AppDomain.CurrentDomain.GetData("cachedPreimagedata");
            int? selectionId = (int?)AppDomain.CurrentDomain.GetData("SelectionId");
			//Because running in the context of a scheduled job, has to be based on passed in app domain database settings else the
			//connection will fail.  A fake token may be passed into forwardpath.GetForwardPathReport, so do not attempt to load
			//it from the system.
			NameValueCollection nvc = new NameValueCollection();
			nvc["ServerInstance"] = (string)AppDomain.CurrentDomain.GetData("ServerInstance");
			nvc["SQLUser"] = (string)AppDomain.CurrentDomain.GetData("SQLUser");
			nvc["SQLPassword"] = (string)AppDomain.CurrentDomain.GetData("SQLPassword");
			nvc["ASMDatabase"] = (string)AppDomain.CurrentDomain.GetData("ASMDatabase");
			nvc["SQLTimeout"] = ((int)AppDomain.CurrentDomain.GetData("SQLTimeout")).ToString();
			nvc["SQLQueryTimeout"] = ((int)AppDomain.CurrentDomain.GetData("SQLQueryTimeout")).ToString();
			nvc["SQLLongRunningTimeout"] = ((int)AppDomain.CurrentDomain.GetData("SQLLongRunningTimeout")).ToString();
			nvc["BulkCopyTimeout"] = ((int)AppDomain.CurrentDomain.GetData("BulkCopyTimeout")).ToString();
			nvc["QueueProcessorLoginUser"] = (string)AppDomain.CurrentDomain.GetData("QueueProcessorLoginUser");
			nvc["QueueProcessorLoginPassword"] = (string)AppDomain.CurrentDomain.GetData("QueueProcessorLoginPassword");

			string token = (string)AppDomain.CurrentDomain.GetData("Token");
			Transaction tr = new Transaction(new BriveTor.ASM.Common.DBConfiguration(new BriveTor.ASM.Common.DBConfig(nvc)), token);

			// Pairs each input field list with its output, in input order, so callers such as
			// GenerateSampleForwardPath can read names from the details beside the script's
			// result.
			List<KeyValuePair<List<ForwardPathGenericObject>, ForwardPathReportOutput>> fwresult = new List<KeyValuePair<List<ForwardPathGenericObject>, ForwardPathReportOutput>>();

			ForwardPathLogic fwlogic = this.CompileActiveScriptForwardPathOutputObject(fwitem);
			this.ExecuteForwardPathScript(tr, fwlogic.ScriptInstance, () => {
				foreach(List<ForwardPathGenericObject> applicationdetails in applications) {
					ForwardPathReportOutput result = this.GetForwardPathResultForApplicationDetails(
						applicationdetails,
						scriptproperties,
						fwitem,
                        fwlogic,
                        cachedImagedata,
                        cachedPreimagedata,
                        tr,
						selectionId);

					fwresult.Add(new KeyValuePair<List<ForwardPathGenericObject>, ForwardPathReportOutput>(applicationdetails, result));
				}

				// Only the outputs go to ExecuteForwardPathScript for group collection; the list
				// is already complete because the loop above has run before this projection is
				// enumerated.
				return fwresult.Select(x => x.Value);
			});

			// The full pair list is stored, which GetForwardPathResultForApplicationList casts
			// back to the same list type.
			AppDomain.CurrentDomain.SetData("forwardpathresult", fwresult);
			AppDomain.CurrentDomain.SetData("forwardpathresult_settings", fwlogic.ScriptInstance.Settings);

			// Detach event handler, else .Net will attempt to throw it onto the wrong AppDomain
			System.AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
		}

		/// <summary>
		/// Compiles the given script, or the built-in sample when there is none, with no caching
		/// and no check of the outcome; callers read CompileSuccess themselves.
		/// </summary>
		private ForwardPathLogic CompileActiveScriptForwardPathOutputObject(ForwardPathItem fwitem) {
			string fwpDir = GetForwardPathDir();
			string sharedappfile = Path.Combine(fwpDir, _sharedappdllfilename);
			string sharedoutputfile = Path.Combine(GetBinDir(), _sharedoutputdllfilename);

			ForwardPathLogic logic = new ForwardPathLogic();
			logic.CompileForwardPath(sharedappfile, sharedoutputfile, fwitem != null ? fwitem.Sourcecode : logic.GetSampleCode());
			return logic;
        }


        /// <summary>
        /// Converts one application and evaluates it with the supplied logic; it returns "No Active
        /// Scenario." without a script and the compile-failure outcome when the logic did not
        /// compile.
        /// </summary>
        private ForwardPathReportOutput GetForwardPathResultForApplicationDetails(
			List<ForwardPathGenericObject> applicationdetails, 
			ForwardPathScriptProperties scriptproperties,
			ForwardPathItem fwitem,
            ForwardPathLogic fwlogic,
            DataTable cachedImagedata,
            DataTable cachedPreimagedata,
			Transaction tr,
            int? selectionId) {
			object fwpobject = ConvertToForwardPathSharedApplication(tr, applicationdetails, scriptproperties, cachedImagedata, cachedPreimagedata, selectionId);
			ForwardPathReportOutput fwpresult = new ForwardPathReportOutput();
			if(fwitem != null) {
				if(fwlogic.CompileSuccess) {
					fwpresult = fwlogic.GetForwardPathResult(fwpobject);
				} else {
					fwpresult.Outcome = "Compilation Failed - Please check your Forward Path Logic.";
				}
			} else {
				fwpresult.Outcome = "No Active Scenario.";
			}

			return fwpresult;
		}

		// Attempts to resolve an unknown assembly that does not exist in the primary AppDomain.
		private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
			return System.AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName == args.Name).FirstOrDefault();
		}

		//Verify whether logic will compile
		public ForwardPathCompileResult VerifyForwardPathLogicDefinition(DataLayer.BaseLayer.Transaction tran, ForwardPathItem forwardpathitem) {
            ForwardPathCompileResult output = new ForwardPathCompileResult();
            ForwardPathLogic forwardpathexec = new ForwardPathLogic();

            string fwpDir = GetForwardPathDir();
            string sharedappfile = Path.Combine(fwpDir, _sharedappdllfilename);
            string sharedoutputfile = Path.Combine(GetBinDir(), _sharedoutputdllfilename);
            if (forwardpathitem != null) {
                string code = forwardpathitem.Sourcecode;
                if (forwardpathexec.CompileForwardPath(sharedappfile, sharedoutputfile, code)) {
                    output.CompileSuccess = true;
                } else {
                    output.CompileSuccess = false;
                    foreach (string s in forwardpathexec.CompileIssues) {
                        output.CompileIssues.Add(s);
                    }
                }
            }
            return output;
        }

		//Add Forward Path Type
		public void AddForwardPathType(DataLayer.BaseLayer.Transaction tran, ForwardPathItem.ForwardPathType type) {
			new prod_forwardpath_logic_type{
				name = type.ToString(),
				description = type.ToString()
			}.Create(tran);
        }

        //Determine if type exists in the database
        public bool DoesForwardPathTypeExist(DataLayer.BaseLayer.Transaction tran, ForwardPathItem.ForwardPathType type) {
			prod_forwardpath_logic_type[] types = new prod_forwardpath_logic_type {
				name = type.ToString()
			}.Lookup(tran);

			if(types.Length > 0) return true;
			return false;
        }

        //Determine the type id that has been selected
        public int GetForwardPathTypeID(DataLayer.BaseLayer.Transaction tran, ForwardPathItem.ForwardPathType type) {
            if (!DoesForwardPathTypeExist(tran, type)) AddForwardPathType(tran,type);

			prod_forwardpath_logic_type[] fwldatatypeid = new prod_forwardpath_logic_type{
				name = type.ToString()
			}.Lookup(tran);

			if(fwldatatypeid.Length > 0) return fwldatatypeid[0].key_id;

			throw new Exception("GetForwardPathTypeID did not return any results.");
        }

        //Create new logic definition
		public void CreateForwardPathLogicDefinition(DataLayer.BaseLayer.Transaction tran, ForwardPathItem forwardpathitem) {
            if (!DoesForwardPathTypeExist(tran, forwardpathitem.Type)) AddForwardPathType(tran, forwardpathitem.Type);
			new prod_forwardpath_logic{
				name = forwardpathitem.Name,
				description = forwardpathitem.Description,
				forwardpath_logic_type_id = GetForwardPathTypeID(tran, forwardpathitem.Type),
				sourcecode = forwardpathitem.Sourcecode,
            
				//Retrieve the user_id (-1)
				user_id = null,
            
				//Switch Inactive
				active = 0
			}.Create(tran);
        }

        //Update an existing definition (this method expects no active/disable button handling)
		public void UpdateSingleForwardPathDefinition(DataLayer.BaseLayer.Transaction tran, ForwardPathItem updateditem) {
			prod_forwardpath_logic entity = new prod_forwardpath_logic();
			if(updateditem.Id == 0) throw new Exception("Update Single Forward Path Definition may fail to save the changes because the item ID specified is 0.");
			entity.key_id = updateditem.Id;
			prod_forwardpath_logic[] updateitem = entity.Lookup(tran);
			if(updateitem.Length > 0) {
				prod_forwardpath_logic item = updateitem[0];
				item.name = updateditem.Name;
				item.description = updateditem.Description;
				item.sourcecode = updateditem.Sourcecode;
				item.forwardpath_logic_type_id = GetForwardPathTypeID(tran, updateditem.Type);
            
				item.Update(tran);
			}
        }

		/// <summary>
		/// Deletes by id and does nothing when no row has that id.
		/// </summary>
		public void DeleteSingleForwardPathDefinition(DataLayer.BaseLayer.Transaction tran, ForwardPathItem itemtodelete) {
			prod_forwardpath_logic item = new prod_forwardpath_logic();
			item.key_id = itemtodelete.Id;
			prod_forwardpath_logic[] lookupItem = item.Lookup(tran);
			if(lookupItem.Length > 0) {
				prod_forwardpath_logic itemToDelete = lookupItem[0];
				itemToDelete.Delete(tran);
			}
        }

        //Set one item as active, at the exclusion of all others (in one transaction)
        public void SetActiveScript(DataLayer.BaseLayer.Transaction tran, ForwardPathItem itemtoactivate) {
			prod_forwardpath_logic.SetActiveScript(tran, itemtoactivate.Id);
        }

        //Get the active item, if available
        public ForwardPathItem GetActiveScript(DataLayer.BaseLayer.Transaction tran) {
			prod_forwardpath_logic[] items = new prod_forwardpath_logic{
				active = 1
			}.Lookup(tran);
			if(items.Length > 0) {
				prod_forwardpath_logic item = items[0];
				return new ForwardPathItem{
					Id = item.key_id,
					Name = item.name,
					Description = item.description,
					Sourcecode = item.sourcecode,
					Active = true
				};
			}
			return null;
		}
		/// <summary>
		/// Describes the scripting object model as a tree for the editor, computed in a temporary
		/// child domain whose ApplicationBase is the virtual directory's Bin folder. A sample
		/// application is read here, in the parent, because the child domain receives no
		/// transaction and can only use what the slots carry.
		/// </summary>
		public List<ForwardPathNodeCollection> GetForwardPathObjectProperties(Transaction tran, int? selectionId) {
			string domainname = "forwardPathDomain";
			AppDomain domain;
			AppDomainSetup domaininfo = new AppDomainSetup();
			domaininfo.ApplicationBase = GetBinDir();
			domain = System.AppDomain.CreateDomain(domainname, null, domaininfo);
			List<ForwardPathNodeCollection> result = null;
			try {
				//Need the virtual path else when running on SaaS the reporting assemblies won't load and will throw an error
				domain.SetData("virtualdir", HttpRuntime.AppDomainAppPath);
                List<ForwardPathGenericObject> sampleapplication = this.GetAppDetailsSample(tran, selectionId);
				domain.SetData("appdetails", sampleapplication);
                
                domain.SetData("SelectionId", selectionId);
				// The resolve handler is attached to the child domain before DoCallBack so that
				// assemblies loaded there can be matched by full name.
				domain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
				domain.DoCallBack(new CrossAppDomainDelegate(GetForwardPathObjectProperties_InDomain));
				// Read before the finally unloads the domain; the node collection must be
				// serializable to come back.
				result = domain.GetData("propertylist") as List<ForwardPathNodeCollection>;
			}
			finally {
				AppDomain.Unload(domain);
			}
			return result;
		}

        /// <summary>
        /// Child-domain side: ensures the shared assembly exists, building it in this domain from
        /// the passed sample if needed, then stores the property tree. Building first matters
        /// because the next call passes a null Transaction, and a still-missing DLL would make
        /// LoadForwardPathSharedAppAssembly try to read a portfolio with it.
        /// </summary>
        private void GetForwardPathObjectProperties_InDomain() {

            string fwpDir = GetForwardPathDir();
            string sharedapp = Path.Combine(fwpDir, _sharedappdllfilename);

            //If the file exists then there is no reason to try to build it, the goal is to always use the
            //latest version, which a datasync will ensure
            if (!System.IO.File.Exists(sharedapp)) {
                List<ForwardPathGenericObject> sampleapplication = AppDomain.CurrentDomain.GetData("appdetails") as List<ForwardPathGenericObject>;
                if (sampleapplication != null) {
                    this.BuildSharedAssembly(sampleapplication);
                } else {
                    throw new Exception("Unable to generate the Forward Path Shared Assembly because no applications could be loaded.");
                }
            }

            AppDomain.CurrentDomain.SetData("propertylist", GetForwardPathObjectPropertiesInternal(null, (int?)AppDomain.CurrentDomain.GetData("SelectionId")));

		}

		/// <summary>
		/// Builds the Application node from the generated type's public fields. A field name
		/// containing INTEGRATION, MODULES, TRIGGEREDRULES or GROUPS (checked in that order) gets a
		/// fixed subtree. Any other field becomes a "Name (Type)" leaf. The node is then appended
		/// among descriptions of the shared output types.
		/// </summary>
		private List<ForwardPathNodeCollection> GetForwardPathObjectPropertiesInternal(Transaction tran, int? selectionId) {
            List<ForwardPathNodeCollection> result = new List<ForwardPathNodeCollection>();
            
            List<KeyValuePair<string, string>> fwpmodules = this.QueryFwpFieldInfo(tran, "ForwardPathSharedApp.Application", selectionId);

			ForwardPathNodeCollection application = new ForwardPathNodeCollection();
			application.Name = "Application";

			foreach(KeyValuePair<string, string> item in fwpmodules) {
				// The Integration subtree is fixed text mirroring the Integration.MOE.Package path
				// the setters above walk, rather than reflected from the generated type.
				if(item.Key.ToUpper().Contains("INTEGRATION")) {
                    ForwardPathNodeCollection package = new ForwardPathNodeCollection();
                    package.Items.Add(new ForwardPathNodeCollection("Name (String)"));
                    package.Items.Add(new ForwardPathNodeCollection("Manufacturer (String)"));
                    package.Items.Add(new ForwardPathNodeCollection("Version (String)"));
                    package.Items.Add(new ForwardPathNodeCollection("SourcePath (String)"));
                    package.Items.Add(new ForwardPathNodeCollection("CreationDate (DateTime)"));
                    package.Items.Add(new ForwardPathNodeCollection("Installs (List (Of DeploymentSettings))"));
                    package.Name = "Package";

                    ForwardPathNodeCollection moe = new ForwardPathNodeCollection();
                    moe.Items.Add(package);
                    moe.Items.Add(new ForwardPathNodeCollection("Users (List (Of TargetedUser))"));
                    moe.Items.Add(new ForwardPathNodeCollection("Computers (List (Of TargetedComputer))"));
                    moe.Name = "MOE";
                    
                    ForwardPathNodeCollection integration = new ForwardPathNodeCollection();
                    integration.Items.Add(moe);
                    integration.Name = "Integration";
                    
                    application.Items.Add(integration);
                } else if (item.Key.ToUpper().Contains("MODULES")){
                    // Each module field becomes a node with the same five children, matching the
                    // properties the module setters and image loader write.
                    List<KeyValuePair<string, string>> moduledetails = this.QueryFwpFieldInfo(tran, "ForwardPathSharedApp.ForwardPathModules", selectionId);
                    ForwardPathNodeCollection modules = new ForwardPathNodeCollection();
                    modules.Name = "Modules";
                    foreach (KeyValuePair<string, string> module in moduledetails) {
						ForwardPathNodeCollection modulenode = new ForwardPathNodeCollection();
						modulenode.Name = module.Key;
						modulenode.Items.Add(new ForwardPathNodeCollection("RAG (RAG)"));
						modulenode.Items.Add(new ForwardPathNodeCollection("External (RAG)"));
						modulenode.Items.Add(new ForwardPathNodeCollection("ActionRAG (RAG)"));
						modulenode.Items.Add(new ForwardPathNodeCollection("ActionName (String)"));
						modulenode.Items.Add(new ForwardPathNodeCollection("Images (List (Of TargetImage))"));
						modules.Items.Add(modulenode);
                    }
                    application.Items.Add(modules);
                } else if(item.Key.ToUpper().Contains("TRIGGEREDRULES")) {
                    application.Items.Add(new ForwardPathNodeCollection("TriggeredRules (List (Of TriggeredRule))"));
                } else if (item.Key.ToUpper().Contains("GROUPS")) {
                    application.Items.Add(new ForwardPathNodeCollection("Groups (List (Of String))"));
                } else {
                    // Example: a public field Name of type System.String shows as "Name
                    // (System.String)", using the full type text from QueryFieldInfo.
                    application.Items.Add(new ForwardPathNodeCollection(item.Key + " (" + item.Value + ")"));
                }
            }

            result.Add(this.GetTypeProperties(typeof(ForwardPathSharedOutput.ActionComplexity)));
            result.Add(this.GetTypeProperties(typeof(RAG)));
            result.Add(this.GetTypeProperties(typeof(DeploymentSettings)));
            // Sorting keeps numbered members in numeric order, e.g. CustomField2 before
            // CustomField10.
            result.Add(this.GetTypeProperties(typeof(EffortCalculatorSettings), sort:true));
            result.Add(this.GetTypeProperties(typeof(ForwardPathReportCell)));
            result.Add(this.GetTypeProperties(typeof(ForwardPathReportGroup)));
            result.Add(this.GetTypeProperties(typeof(ForwardPathReportOutput)));
            result.Add(this.GetTypeProperties(typeof(ForwardPathReportSettings)));
            result.Add(this.GetTypeProperties(typeof(TargetedComputer)));
            result.Add(this.GetTypeProperties(typeof(TargetedUser)));
            result.Add(this.GetTypeProperties(typeof(TriggeredRule)));
            result.Add(this.GetTypeProperties(typeof(TargetImage)));
            result.Add(this.GetTypeProperties(typeof(PriorImage)));
            result.Add(application);
            result.Add(this.GetTypeProperties(typeof(RemediationView)));

			return result;
        }

        /// <summary>
        /// Formats a type name in the style the editor shows. For example, List&lt;TargetImage&gt;
        /// becomes "List (Of TargetImage)" and Dictionary&lt;string, List&lt;int&gt;&gt; becomes
        /// "Dictionary (Of String, List (Of Int32))", since arguments are formatted recursively.
        /// </summary>
        private string GetDisplayTypeName(Type type) {
            if (type == null) throw new ArgumentNullException("type");

            if(type.IsGenericType) {
                Type[] genericArgs = type.GetGenericArguments();
                string[] stringArgs = genericArgs.Select(a => GetDisplayTypeName(a)).ToArray();
                string name = type.GetGenericTypeDefinition().Name;

                // Removes the arity suffix, so "List`1" becomes "List".
                int tickIndex = name.IndexOf('`');
                if(tickIndex >= 0) name = name.Substring(0, tickIndex);

                return string.Format("{0} (Of {1})", name, string.Join(", ", stringArgs));
            } else {
                return type.Name;
            }
        }

        /// <summary>
        /// Builds a node for a type. Reference types outside System get one child per public
        /// instance field or property, recursively. An enum passed without a name lists its member
        /// names. Everything else becomes a single "name (Type)" leaf, e.g. a string member Name
        /// gives "Name (String)".
        /// </summary>
        private ForwardPathNodeCollection GetTypeProperties(Type type, string name = null, bool sort = false) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            var node = new ForwardPathNodeCollection(string.IsNullOrEmpty(name) ? type.Name : name);
            // System types, primitives and all value types stop the recursion, so enums and
            // structs met as members become leaves.
            if (!type.IsPrimitive &&
                !type.IsEnum && !type.IsValueType &&
                type.Namespace != null &&
                !type.Namespace.Equals("System") && !(type.Namespace.StartsWith("System."))) {

                // Each field or property is paired with its declared type. A trailing run of up to
                // nine digits is split off as a numeric sort key, and nine digits keep the parse
                // within int range (999,999,999 is below Int32.MaxValue). For example,
                // CustomField10 splits into "CustomField" and 10.
                var members = type.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.FlattenHierarchy).Cast<MemberInfo>().
                    Where(m => m.MemberType == MemberTypes.Field | m.MemberType == MemberTypes.Property).
                    Select(m => new { fieldOrPropertyType = (m.MemberType == MemberTypes.Field ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType), m }).
                    Select(a => new { of = a, endingNumber = Regex.Match(a.m.Name, @"\d{1,9}$") }).
                    Select(a => new { of = a.of, name = a.of.m.Name, orderKey = a.endingNumber.Success ? a.of.m.Name.Substring(0, a.endingNumber.Index) : a.of.m.Name, orderKeyNumber = a.endingNumber.Success ? int.Parse(a.endingNumber.Value) : 0 });

                // Without sort, members keep the order reflection returns them in.
                if(sort) members = members.OrderBy(p => p.orderKey).ThenBy(p => p.orderKeyNumber);

                foreach (var item in members) {
                    node.Items.Add(this.GetTypeProperties(item.of.fieldOrPropertyType, item.name));
                }
            }
            else if (type.IsEnum && string.IsNullOrEmpty(name)) {
                foreach (string enumname in Enum.GetNames(type)) {
                    node.Items.Add(new ForwardPathNodeCollection(enumname));
                }
            }
            else {
                node.Name += " (" + this.GetDisplayTypeName(type) + ")";
            }
            return node;
        }


		
        /// <summary>
        /// Maps every stored definition row to a ForwardPathItem. The type name is parsed
        /// case-insensitively and throws ArgumentException when it names no enum member; active is
        /// true only when the column parses to 1.
        /// </summary>
        public List<ForwardPathItem> RetrieveAllForwardPathItems (DataLayer.BaseLayer.Transaction tran){
            DataTable dt = new DataTable();
            List<ForwardPathItem> results = new List<ForwardPathItem>();
			dt = prod_forwardpath_logic.RetrieveForwardPathItems(tran);

			foreach(DataRow dr in dt.Rows) {
				ForwardPathItem item = new ForwardPathItem();
				item.Id = int.Parse(dr["forwardpath_logic_id"].ToString());
				item.Name = dr["name"].ToString();
				item.Description = dr["description"].ToString();
                item.Type = (ForwardPathItem.ForwardPathType)Enum.Parse(typeof(ForwardPathItem.ForwardPathType), dr["typename"].ToString(), true);
				item.Sourcecode = dr["sourcecode"].ToString();
				item.Username = dr["login"].ToString();
				if(int.Parse(dr["active"].ToString()) == 1) {
					item.Active = true;
				} else {
					item.Active = false;
				}                
				results.Add(item);
            }
            return results;
        }

		/// <summary>
		/// Builds field lists for the applications in the user's selection; any failure is
		/// rewrapped with its message only.
		/// </summary>
		private Dictionary<int, List<ForwardPathGenericObject>> GetPortfolioSample(Transaction tr, int? selectionId) {
            try {
                List<Application> applications = Application.GetAllUserSelectedApplications(tr, selectionId);
				return ConstructForwardPathApplicationDetailsEx(tr, applications);
			} catch(Exception e) {
                throw new Exception("Unable to retrieve a sample portfolio due to the following Exception: " + e.Message);
            }
		}

		/// <summary>
		/// Turns applications into generic field lists keyed by sticky id. Each application gets
		/// nine ApplicationInfo fields once. For every module it then gets four entries: ActionRAG,
		/// ActionName, ExternalRAG and CustomisedRAG. Those come from the query rows when the
		/// module has any rows; when it has none, every application gets placeholder values.
		/// </summary>
		public Dictionary<int, List<ForwardPathGenericObject>> ConstructForwardPathApplicationDetailsEx(Transaction tr, List<Application> apps) {
			Dictionary<int, List<ForwardPathGenericObject>> result = new Dictionary<int, List<ForwardPathGenericObject>>();

			//Retrieve the dataset that must be transformed
			List<int> stickyAppIds = apps.Select(a => (int)a.ApplicationId.GetTransient(tr)).ToList();
			List<asm_rule_module> modules;
			DataTable applist = prod_forwardpath_logic.GetModuleMultipleApplicationDetails(tr.DBL_Transaction, stickyAppIds, out modules);

			//Determine the list of modules in use
			foreach(asm_rule_module module in modules) {
				// Example: with apps A and B, where module M1 has rows only for A and module M2
				// has none, A gets its info fields and four M1 entries. Then both A and B get four
				// placeholder M2 entries, and B's info fields come from its entity. B gets no M1
				// entries at all.
				DataRow[] appmods = applist.Select(String.Format("module_identifier = '{0}'", module.identifier));
				if(appmods.Length > 0) {
					foreach(DataRow appmod in appmods) {
						// The first row seen for an application creates its entry and info fields,
						// and later rows for other modules append to the same list.
						int sticky = (int)appmod["sticky_application_id_static"];
						List<ForwardPathGenericObject> application;
						if(result.ContainsKey(sticky)) {
							application = result[sticky];
						} else {
							result.Add(sticky, new List<ForwardPathGenericObject>());
							application = result[sticky];
							ForwardPathGenericObject data1 = new ForwardPathGenericObject();
							data1.FieldName = "application_id";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = appmod["application_id_static"].ToString();
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "sticky_application_id";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = appmod["sticky_application_id_static"].ToString();
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "application";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = appmod["product_name_static"].ToString();
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "manufacturer";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = appmod["manufacturer_static"].ToString();
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "version";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = appmod["version_static"].ToString();
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "source path";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = appmod["source_path"].ToString();
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							// "source" and "source path" both take the source_path column.
							data1.FieldName = "source";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = appmod["source_path"].ToString();
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "original source file";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = appmod["original_src_file"].ToString();
							application.Add(data1);
							// The complexity code is kept as text and turned into a RAG later by
							// ResolveRAGValue.
							application.Add(new ForwardPathGenericObject {
								FieldName = "application complexity",
								FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo,
								FieldValue = appmod["app_complexity_rag"].ToString()
							});
						}
						ForwardPathGenericObject data = new ForwardPathGenericObject();
						data.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ActionRAG;
						data.FieldName = module.name;
						data.FieldIdentifier = module.identifier;
						data.FieldValue = appmod["action_rag"].ToString();
						application.Add(data);
						data = new ForwardPathGenericObject();
                        data.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ActionName;
                        data.FieldName = module.name;
                        data.FieldIdentifier = module.identifier;
						data.FieldValue = appmod["action_name"].ToString();
						application.Add(data);
                        data = new ForwardPathGenericObject();
                        data.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ExternalRAG;
                        data.FieldName = module.name;
                        data.FieldIdentifier = module.identifier;
						data.FieldValue = appmod["external_rag"].ToString();
						application.Add(data);
						data = new ForwardPathGenericObject();
						data.FieldType = ForwardPathGenericObject.ForwardPathFieldType.CustomisedRAG;
						data.FieldName = module.name;
						data.FieldIdentifier = module.identifier;
						data.FieldValue = appmod["customised_rag"].ToString();
						application.Add(data);
					}
				}
				//Add a made up module result
				else {
					// Retrieve the complexities for all of the apps
					IDictionary<int, int> complexities = asm_application_threshold_complexity.GetComplexities((DataLayer.BaseLayer.Transaction)tr,
						apps.Select(a => (int)a.ApplicationId.GetSticky(tr)).ToArray());

					foreach(Application app in apps) {
						int sticky = (int)app.ApplicationId.GetSticky(tr);
						List<ForwardPathGenericObject> application;
						if(result.ContainsKey(sticky)) {
							application = result[sticky];
					    } else {
							application = new List<ForwardPathGenericObject>();
							result.Add(sticky, application);

							ForwardPathGenericObject data1 = new ForwardPathGenericObject();
							data1.FieldName = "application_id";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = ((int)app.ApplicationId.GetTransient(tr)).ToString();
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "sticky_application_id";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = sticky.ToString();
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "application";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = app.DELEntity.product_name;
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "manufacturer";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = app.DELEntity.manufacturer;
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "version";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = app.DELEntity.version;
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "source path";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = app.DELEntity.source;
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "source";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = app.DELEntity.source;
							application.Add(data1);
							data1 = new ForwardPathGenericObject();
							data1.FieldName = "original source file";
							data1.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo;
							data1.FieldValue = app.DELEntity.original_src_file;
							application.Add(data1);
							application.Add(new ForwardPathGenericObject {
								FieldName = "application complexity",
								FieldType = ForwardPathGenericObject.ForwardPathFieldType.ApplicationInfo,
								FieldValue = complexities[sticky].ToString()
							});
						}
						ForwardPathGenericObject data = new ForwardPathGenericObject();
                        data.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ActionRAG;
						data.FieldName = module.name;
						data.FieldIdentifier = module.identifier;
						// "-1" resolves to RAG.Unknown in ResolveRAGValue, so modules with no data
						// read as Unknown to the script.
						data.FieldValue = "-1";
						application.Add(data);
						data = new ForwardPathGenericObject();
						data.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ActionName;
                        data.FieldName = module.name;
                        data.FieldIdentifier = module.identifier;
                        data.FieldValue = "Unknown";
                        application.Add(data);
                        data = new ForwardPathGenericObject();
                        data.FieldType = ForwardPathGenericObject.ForwardPathFieldType.ExternalRAG;
                        data.FieldName = module.name;
                        data.FieldIdentifier = module.identifier;
                        data.FieldValue = "-1";
                        application.Add(data);
                        data = new ForwardPathGenericObject();
                        data.FieldType = ForwardPathGenericObject.ForwardPathFieldType.CustomisedRAG;
                        data.FieldName = module.name;
                        data.FieldIdentifier = module.identifier;
                        data.FieldValue = "-1";
                        application.Add(data);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Wraps a single application with invalid transient and sticky ids and an empty entity, so
		/// ConstructForwardPathApplicationDetailsEx can still produce a field list, drawn from the
		/// entity's empty values wherever a module has no rows.
		/// </summary>
		private Dictionary<int, List<ForwardPathGenericObject>> GenerateSingleFakeApplication(Transaction tr) {
			try {
				ApplicationId fakeAppId = new ApplicationId(TransientApplicationId.INVALID, StickyApplicationId.INVALID);
				Application app = new Application(tr, fakeAppId, new DataLayer.EntityLayer.asm_application());
				List<Application> apps = new List<Application>();
				apps.Add(app);
				return ConstructForwardPathApplicationDetailsEx(tr, apps);
			}
			catch (Exception e) {
				throw new Exception("Unable to retrieve a sample portfolio due to the following Exception: " + e.Message);
			}
		}

		/// <summary>
		/// Reads the repository overview for the currently authenticated user's id.
		/// </summary>
		public static DataSet GetRepositoryDefaultOverview(Transaction tr) {
			User user = new AuthenticatedUser().GetUser(tr);
			DataSet showCaseData = prod_forwardpath_logic.GetRepositoryDefaultOverview(tr.DBL_Transaction, user.DELEntity.user_id);
			return showCaseData;
		}

        /// <summary>
        /// Fetches image rows for the given sticky ids once, so a batch can filter them in memory
        /// in AddFwpSharedAppModuleImages instead of querying per application.
        /// </summary>
        public DataTable CacheImageData(Transaction tr, IEnumerable<int> stickyappids) {
            DataTable cachedimagedata = new DataTable();
            
            //Cache this data for speeding up the process of composing ForwardPath Application Details For a Batch
            cachedimagedata = prod_forwardpath_logic.GetModuleApplicationImageDetails(tr, stickyappids, true);
            return cachedimagedata;
        }

        /// <summary>
        /// Companion to CacheImageData for prior-image rows, which AddFwpSharedAppModuleImages
        /// filters by identifier, application and image id.
        /// </summary>
        public DataTable CachePreImageData(Transaction tr, IEnumerable<int> stickyappids) {
            DataTable cachedPreimagedata = new DataTable();
            cachedPreimagedata = prod_forwardpath_logic.GetModuleApplicationPreImageDetails(tr, stickyappids, true);
            return cachedPreimagedata;
        }

        /// <summary>
        /// Runs the active script over the user's selection and flattens each result, with the
        /// application's name, manufacturer, version and source path, into sample rows for display.
        /// </summary>
        public List<ForwardPathSampleApplication> GenerateSampleForwardPath(Transaction tr, int? selectionId) {
            Dictionary<int, List<ForwardPathGenericObject>> applications = GetPortfolioSample(tr, selectionId);
            this.CacheImageData(tr, applications.Keys);

            //Obtain and verify the compiled active logic
            ForwardPathItem fwitem = GetActiveScript(tr);
            // In the separate-AppDomain path the child domain compiles the active script itself,
            // re-read through GetActiveScript, so this cached instance serves only the direct
            // path.
            ForwardPathLogic fwlogic = fwitem != null ? this.ObtainCompiledLogicInstance(fwitem.Sourcecode) : null;

            //Load the defaults for script properties which is built in a different method so that it can be called encapsulated
            var scriptprops = new ForwardPathScriptProperties();

			// Null image caches are passed, so module images are not filled in these samples.
			ForwardPathResult result = GetForwardPathReportForApplicationList(tr, fwlogic, fwitem, applications.Values.ToList(), scriptprops, null, null, selectionId);
            List<ForwardPathSampleApplication> data = new List<ForwardPathSampleApplication>();
			foreach(var r in result.Applications) {
				ForwardPathSampleApplication app = new ForwardPathSampleApplication();
				List<ForwardPathGenericObject> applicationdetails = r.Key;
				ForwardPathReportOutput fwpresult = r.Value;
                
                // These capitalised names match the lower-case field names stored by
                // ConstructForwardPathApplicationDetailsEx because the lookup ignores case.
                app.Name = GetForwardPathGenericObjectValue("Application", applicationdetails);
                app.Manufacturer = GetForwardPathGenericObjectValue("Manufacturer", applicationdetails);
                app.Version = GetForwardPathGenericObjectValue("Version", applicationdetails);
                app.Sourcepath = GetForwardPathGenericObjectValue("Source Path", applicationdetails);

				app.Outcome = fwpresult.Outcome;
				// A script that sets no Rag yields RAG.Unknown in the sample.
				app.Rag = (fwpresult.Rag ?? RAG.Unknown);
				app.Description = fwpresult.Description;
				app.Cost = fwpresult.Cost;

				// All twenty custom fields are copied as name/value pairs, one to one.
				app.Customfield1.Name = fwpresult.CustomField1.Name;
				app.Customfield1.Value = fwpresult.CustomField1.Value;
				app.Customfield2.Name = fwpresult.CustomField2.Name;
				app.Customfield2.Value = fwpresult.CustomField2.Value;
				app.Customfield3.Name = fwpresult.CustomField3.Name;
				app.Customfield3.Value = fwpresult.CustomField3.Value;
				app.Customfield4.Name = fwpresult.CustomField4.Name;
				app.Customfield4.Value = fwpresult.CustomField4.Value;
				app.Customfield5.Name = fwpresult.CustomField5.Name;
				app.Customfield5.Value = fwpresult.CustomField5.Value;
				app.Customfield6.Name = fwpresult.CustomField6.Name;
				app.Customfield6.Value = fwpresult.CustomField6.Value;
				app.Customfield7.Name = fwpresult.CustomField7.Name;
				app.Customfield7.Value = fwpresult.CustomField7.Value;
				app.Customfield8.Name = fwpresult.CustomField8.Name;
				app.Customfield8.Value = fwpresult.CustomField8.Value;
				app.Customfield9.Name = fwpresult.CustomField9.Name;
				app.Customfield9.Value = fwpresult.CustomField9.Value;
				app.Customfield10.Name = fwpresult.CustomField10.Name;
				app.Customfield10.Value = fwpresult.CustomField10.Value;
				app.Customfield11.Name = fwpresult.CustomField11.Name;
				app.Customfield11.Value = fwpresult.CustomField11.Value;
				app.Customfield12.Name = fwpresult.CustomField12.Name;
				app.Customfield12.Value = fwpresult.CustomField12.Value;
				app.Customfield13.Name = fwpresult.CustomField13.Name;
				app.Customfield13.Value = fwpresult.CustomField13.Value;
				app.Customfield14.Name = fwpresult.CustomField14.Name;
				app.Customfield14.Value = fwpresult.CustomField14.Value;
				app.Customfield15.Name = fwpresult.CustomField15.Name;
				app.Customfield15.Value = fwpresult.CustomField15.Value;
				app.Customfield16.Name = fwpresult.CustomField16.Name;
				app.Customfield16.Value = fwpresult.CustomField16.Value;
				app.Customfield17.Name = fwpresult.CustomField17.Name;
				app.Customfield17.Value = fwpresult.CustomField17.Value;
				app.Customfield18.Name = fwpresult.CustomField18.Name;
				app.Customfield18.Value = fwpresult.CustomField18.Value;
				app.Customfield19.Name = fwpresult.CustomField19.Name;
				app.Customfield19.Value = fwpresult.CustomField19.Value;
				app.Customfield20.Name = fwpresult.CustomField20.Name;
				app.Customfield20.Value = fwpresult.CustomField20.Value;

				data.Add(app);
			}
            return data;
        }


		/// <summary>
		/// Public entry point for one application; it forwards unchanged to GetForwardPathResult.
		/// </summary>
		public ForwardPathReportOutput GetForwardPathReport(
		    Transaction tr, 
		    ForwardPathLogic compiledinstance, 
		    ForwardPathItem fwitem, 
		    List<ForwardPathGenericObject> applicationdetails, 
		    ForwardPathScriptProperties scriptproperties, 
		    DataTable cachedImagedata, 
		    DataTable cachedPreimagedata, 
		    int? selectionId) {
            return GetForwardPathResult(tr, compiledinstance, fwitem, applicationdetails, scriptproperties, cachedImagedata, cachedPreimagedata, selectionId);
        }


        
		/// <summary>
		/// Public entry point for a batch; it forwards unchanged to
		/// GetForwardPathResultForApplicationList.
		/// </summary>
		public ForwardPathResult GetForwardPathReportForApplicationList(
			Transaction tr, 
			ForwardPathLogic compiledinstance, 
			ForwardPathItem fwitem, 
			List<List<ForwardPathGenericObject>> applicationdetails, 
			ForwardPathScriptProperties scriptproperties, 
			DataTable cachedImagedata, 
			DataTable cachedPreimagedata, 
			int? selectionId) {
            return GetForwardPathResultForApplicationList(tr, compiledinstance, fwitem, applicationdetails, scriptproperties, cachedImagedata, cachedPreimagedata, selectionId);
        }

        /// <summary>
        /// Evaluates one application, in a fresh child domain when UsingSeparateAppdomain is set
        /// and otherwise directly. On the child-domain path the script is the one GetActiveScript
        /// returns now, not the fwitem or compiledinstance arguments, and only the output comes
        /// back, not the report settings.
        /// </summary>
        private ForwardPathReportOutput GetForwardPathResult(
		    Transaction tr, 
		    ForwardPathLogic compiledinstance, 
		    ForwardPathItem fwitem, 
		    List<ForwardPathGenericObject> applicationdetails, 
		    ForwardPathScriptProperties scriptproperties, 
		    DataTable cachedImagedata, 
		    DataTable cachedPreimagedata, 
		    int? selectionId) {

            //As hosting runs the report engine in the web worker process, the allocated space for forward path reports is easily exhausted.  Saas runs the report engine
            //in an additional worker process, and so does not have a problem with this.  This has already been implemented
            //in the forwardpath report script.
            if(UsingSeparateAppdomain) {
                System.AppDomainSetup domaininfo = new AppDomainSetup();
				// ApplicationBase is the current base directory's bin folder, where the child
				// domain probes for this class's assembly.
				domaininfo.ApplicationBase = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "bin");
                AppDomain domain = System.AppDomain.CreateDomain("forwardpathDomain", null, domaininfo);
                try {
					// The active script is read here, in the parent, with the caller's
					// transaction; the child only receives the item.
					domain.SetData("activescriptitem", GetActiveScript(tr));
                    domain.SetData("applicationdetails", applicationdetails);
                    domain.SetData("scriptproperties", scriptproperties);
                    domain.SetData("virtualdir", HttpRuntime.AppDomainAppPath);

					//Because running in the context of a scheduled job, has to be based on passed in app domain database settings
					domain.SetData("ServerInstance", tr.DBL_Transaction.DBConfiguration.ServerInstance);
					domain.SetData("SQLUser", tr.DBL_Transaction.DBConfiguration.SQLUser);
					domain.SetData("SQLPassword", tr.DBL_Transaction.DBConfiguration.SQLPassword);
					domain.SetData("ASMDatabase", tr.DBL_Transaction.DBConfiguration.ASMDatabase);
					domain.SetData("SQLTimeout", tr.DBL_Transaction.DBConfiguration.SQLTimeout);
					domain.SetData("SQLQueryTimeout", tr.DBL_Transaction.DBConfiguration.SQLQueryTimeout);
					domain.SetData("SQLLongRunningTimeout", tr.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout);
					domain.SetData("BulkCopyTimeout", tr.DBL_Transaction.DBConfiguration.BulkCopyTimeout);
					domain.SetData("QueueProcessorLoginUser", tr.DBL_Transaction.DBConfiguration.QueuProcessorLoginUser);
					domain.SetData("QueueProcessorLoginPassword", tr.DBL_Transaction.DBConfiguration.QueuProcessorLoginPassword);

                    domain.SetData("SelectionId",selectionId);
					domain.SetData("Token", tr.Token);
                    domain.DoCallBack(new CrossAppDomainDelegate(GetForwardPathResult_InDomain));
					// The result is read before the finally unloads the domain; the caller gets
					// null if the callback left the slot unset.
					return (ForwardPathReportOutput)domain.GetData("forwardpathresult");
                }
                finally {
                    System.AppDomain.Unload(domain);
                }
            }
            else {
				// The direct path uses the caller's compiled instance and image caches in this
				// domain.
				return this.GetForwardPathResult_Direct(tr, compiledinstance, fwitem, applicationdetails, scriptproperties, cachedImagedata, cachedPreimagedata, selectionId);
            }            
        }
        
        //Obtain the result from a list of applications
        private ForwardPathResult GetForwardPathResultForApplicationList(
			Transaction tr, 
			ForwardPathLogic compiledinstance, 
			ForwardPathItem fwitem, 
			List<List<ForwardPathGenericObject>> applicationdetails, 
			ForwardPathScriptProperties scriptproperties, 
			DataTable cachedImagedata, 
			DataTable cachedPreimagedata, 
			int? selectionId) {

			if(UsingSeparateAppdomain) {
                AppDomainSetup domaininfo = new AppDomainSetup();
				domaininfo.ApplicationBase = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "bin");
                AppDomain domain = AppDomain.CreateDomain("forwardpathDomain", null, domaininfo);
				// Created before the try so that the pairs and settings read from the child are
				// returned after the finally has unloaded the domain.
				ForwardPathResult result = new ForwardPathResult();
                try {
					domain.SetData("activescriptitem", GetActiveScript(tr));
                    domain.SetData("applicationdetails",applicationdetails);
                    domain.SetData("scriptproperties", scriptproperties);
                    domain.SetData("virtualdir", HttpRuntime.AppDomainAppPath);
                    // The cached tables cross into the child by serialization, so the child
                    // filters its own copies.
                    domain.SetData("cachedImagedata",cachedImagedata);
                    domain.SetData("cachedPreimagedata", cachedPreimagedata);
                    domain.SetData("SelectionId",selectionId);
					//Because running in the context of a scheduled job, has to be based on passed in app domain database settings
					domain.SetData("ServerInstance", tr.DBL_Transaction.DBConfiguration.ServerInstance);
					domain.SetData("SQLUser", tr.DBL_Transaction.DBConfiguration.SQLUser);
					domain.SetData("SQLPassword", tr.DBL_Transaction.DBConfiguration.SQLPassword);
					domain.SetData("ASMDatabase", tr.DBL_Transaction.DBConfiguration.ASMDatabase);
					domain.SetData("SQLTimeout", tr.DBL_Transaction.DBConfiguration.SQLTimeout);
					domain.SetData("SQLQueryTimeout", tr.DBL_Transaction.DBConfiguration.SQLQueryTimeout);
					domain.SetData("SQLLongRunningTimeout", tr.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout);
					domain.SetData("BulkCopyTimeout", tr.DBL_Transaction.DBConfiguration.BulkCopyTimeout);
					domain.SetData("QueueProcessorLoginUser", tr.DBL_Transaction.DBConfiguration.QueuProcessorLoginUser);
					domain.SetData("QueueProcessorLoginPassword", tr.DBL_Transaction.DBConfiguration.QueuProcessorLoginPassword);
					domain.SetData("Token", tr.Token);
                    domain.DoCallBack(new CrossAppDomainDelegate(GetForwardPathResultForApplicationList_InDomain));
					// The slot holds the pair list built by
					// GetForwardPathResultForApplicationList_InDomain, in the same order as the
					// input lists.
					result.Applications = (List<KeyValuePair<List<ForwardPathGenericObject>, ForwardPathReportOutput>>)domain.GetData("forwardpathresult");
					result.Settings = (ForwardPathReportSettings)domain.GetData("forwardpathresult_settings");
				} finally {
                    System.AppDomain.Unload(domain);
                }
				return result;
            }
			// Reached only when UsingSeparateAppdomain is false.
			throw new NotImplementedException("This method is supposed to be called only with using separate app domain");
        }


	}
}
