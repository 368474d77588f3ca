using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Common;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Interfaces;
using BriveTor.ASM.Modules.Controls;
using BriveTor.ASM.Plugins;



namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    /// <summary>
    /// The IDataDoer members ValidateData, PreRun, NumberOfTasks, AddPath and Run return fixed
    /// values or do nothing, and all real work happens in DoConfiguration. _actionstoperform and
    /// _modifiedModuleIdentifiers are created only once, with the instance, and DoConfiguration
    /// never clears them. A second DoConfiguration call on the same instance therefore starts from
    /// the first call's queued actions and module identifiers.
    /// </summary>
    public sealed class FirstRunDataDoer : IDataDoer
    {
         /// <summary>
         /// Set once in the constructor from globalconfig.Clone(). ManageModulesChanges reads its
         /// bool properties as the "before" side, so a flag counts as newly chosen only if it was
         /// false here and is true in _globalconfig.
         /// </summary>
         private FirstRunGlobalData _initialGlobalConfig; // The configuration used when the user first loaded the wizard
         /// <summary>
         /// Starts as the object passed to the constructor and is replaced by the argument of
         /// DoConfiguration. Every Configure* method and CreateForwardPathScript read their flags
         /// from this field.
         /// </summary>
         private FirstRunGlobalData _globalconfig; //The configuration currently used by the wizard
         /// <summary>
         /// Keyed by module Id, each value being all rules of that module as loaded by
         /// GetAllRulesandModules before any change. ActiveStateNeedsUpdate, UpdateCustomisations
         /// and ConfigureRuleGroups compare queued actions against these arrays. GetRule hands
         /// callers the result of RuleFacade.Clone rather than the stored element itself.
         /// </summary>
         private Dictionary<int, Rule[]> _rules;
         /// <summary>
         /// Same layout as _rules but for rule groups. GetAllRulesandModules fills it first,
         /// because the group array is also passed to RuleFacade.GetAllRules.
         /// </summary>
         private Dictionary<int, RuleGroup[]> _ruleGroups;
         /// <summary>
         /// Keyed by RuleIdentifier across all modules. When two modules report a customisation for
         /// the same identifier, the first one loaded is kept and later ones are skipped.
         /// DoConfiguration uses it to decide whether a RAG change also marks its module as
         /// modified.
         /// </summary>
         private Dictionary<string, RuleCustomisation> _ruleCustomisations;
         /// <summary>
         /// The modules returned by ModuleFacade.GetLicensedModules. Every lookup between a module
         /// Id and an Identifier goes through this array, and IsModuleActive reads each module's
         /// Active flag from it.
         /// </summary>
         private RuleModule[] _mods;
         /// <summary>
         /// Changed rules waiting to be saved, grouped by module Id. DoConfiguration creates this
         /// dictionary, SetUpdateRule fills it and UpdateRules sends it. The helpers that touch it
         /// fail if they run before DoConfiguration has created it.
         /// </summary>
         private Dictionary<int, List<Rule>> _rulesToUpdate;
         /// <summary>
         /// Changed rule groups per module Id. Like _rulesToUpdate, it is created in
         /// DoConfiguration, filled by SetUpdateRuleGroup and sent by UpdateRuleGroups.
         /// </summary>
         private Dictionary<int, List<RuleGroup>> _ruleGroupsToUpdate;
         /// <summary>
         /// Queued RAG customisations per module Id. SetModuleCustomisation fills it, and
         /// UpdateCustomisations merges each list into that module's default ReportCustomisation.
         /// </summary>
         private Dictionary<int, List<RuleCustomisation>> _modulecustomisations;
         /// <summary>
         /// Module Id mapped to the requested active state. Only modules whose state actually
         /// changes are entered. UpdateModules sends it in one call, and ProcessModifiedModules
         /// treats the entries set to true as modified modules.
         /// </summary>
         private Dictionary<int, bool> _modulesactive;
         /// <summary>
         /// Loaded by GetImageProfiles and changed in place by SetModulePreImageSelection and
         /// SetModuleImageSelection. SaveImageProfiles writes every profile back as the last step
         /// of DoConfiguration.
         /// </summary>
         private ImageConfigurationProfile[] _imageprofiles;
         /// <summary>
         /// The images that the module image selections are matched against, by OSProductName,
         /// ignoring case.
         /// </summary>
         private OSImageItem[] _loadedimages;

         private ASMParent _asmparent;
         public ASMParent AsmParent
         {
             get { return _asmparent; }
             set { _asmparent = value; }
         }

         private int _importedApplicationsCount;
         /// <summary>
         /// Each read calls ApplicationFacade.GetImportedApplicationsCount again and caches the
         /// result in the backing field. The value returned is therefore always a fresh count,
         /// never a stored one.
         /// </summary>
         public int ImportedApplicationsCount
         {
             get
             {
                 _importedApplicationsCount = ApplicationFacade.GetImportedApplicationsCount();
                 return this._importedApplicationsCount;
             }
         }

         //Stores moddified module identifiers from configuration setup wizard. These identifiers are then passed to report manager which performs module reassessment
         private List<string> _modifiedModuleIdentifiers = new List<string>();

         /// <summary>
         /// The ordered queue that every Configure* method writes through SetAction. Insertion
         /// order matters: DoConfiguration applies the entries in this order, so for keys that
         /// differ only in Setting, such as two PreImageChange entries for one module, the later
         /// entry is applied last.
         /// </summary>
         private List<ConfigAction> _actionstoperform = new List<ConfigAction>();

         /// <summary>
         /// The Off actions that ProcessSolutionDependencies removed from _actionstoperform.
         /// GetBlockedActions exposes them so they can be shown instead of applied.
         /// </summary>
         private List<ConfigAction> _blockedActions = new List<ConfigAction>();

         /// <summary>
         /// Filled by ExtractModulesInfo in step with ModifiedModuleIds, so the same index in both
         /// lists refers to the same module. Neither list is cleared between runs.
         /// </summary>
         public List<string> ModifiedModuleTitles = new List<string>();
         public List<int> ModifiedModuleIds = new List<int>();

         /// <summary>
         /// Turns the RAG colours used by the wizard into the string form stored in a RAGChange
         /// Setting. DoConfiguration later parses that string with Convert.ToInt32 and compares it
         /// with Rule.RAG, so each value must be an integer string. For example Amber becomes "5",
         /// which becomes 5.
         /// </summary>
         private Dictionary<NewAlgorithmPage3.RAG, string> _ragToStr = new Dictionary<NewAlgorithmPage3.RAG, string>
                                                                            {
                                                                                { NewAlgorithmPage3.RAG.Green, "0"},
                                                                                { NewAlgorithmPage3.RAG.Amber, "5"},
                                                                                { NewAlgorithmPage3.RAG.Red, "10"}
                                                                            };

         /// <summary>
         /// The clone is taken before the live object is stored, so later edits to the shared
         /// FirstRunGlobalData leave the baseline for ManageModulesChanges untouched. Apart from
         /// the initialised lists, no other state is built here; rules, modules and images are
         /// loaded in DoConfiguration.
         /// </summary>
         public FirstRunDataDoer(FirstRunGlobalData globalconfig)
         {
             _initialGlobalConfig = globalconfig.Clone();
             _globalconfig = globalconfig;
         }

         /// <summary>
         /// Appends one Visual Basic-style If block that sets the Value of CustomField{cfield} in
         /// the generated script. With modulename "Windows7", cfield 1 and x64check true, the block
         /// sets CustomField1 to Green only when both the X64 module and the Windows7 module are
         /// Green, and otherwise to Red. With x64check false, the else branch copies the module's
         /// own RAG string, so Amber stays Amber. The caller must pass the same cfield number that
         /// it used for the field's Name line.
         /// </summary>
         private void AddForwardPathModuleCheck(StringBuilder sb, string modulename, int cfield, bool x64check)
         {
             if (x64check == true)
             {
                 sb.Append("     If (currentApplication.Modules.X64.RAG = RAG.Green and currentApplication.Modules." + modulename + ".RAG = RAG.Green) Then" + Environment.NewLine);
             }
             else
             {
                 sb.Append("     If (currentApplication.Modules." + modulename + ".RAG = RAG.Green) Then" + Environment.NewLine);
             }
             sb.Append("         myForwardpathresult.CustomField" + cfield.ToString() + ".Value = RAG.Green.ToString ()" + Environment.NewLine);
             sb.Append("     Else" + Environment.NewLine);
             if (x64check == true)
             {
                 sb.Append("         myForwardpathresult.CustomField" + cfield.ToString() + ".Value = RAG.Red.ToString ()" + Environment.NewLine);
             }
             else
             {
                 sb.Append("         myForwardpathresult.CustomField" + cfield.ToString() + ".Value = currentApplication.Modules." + modulename + ".RAG.ToString()" + Environment.NewLine);
             }
             sb.Append("     End If" + Environment.NewLine);
             sb.Append(Environment.NewLine);
         }

         /// <summary>
         /// Declares and assigns one Boolean variable in the generated script, named after the
         /// module with a "Compat" or "64bitCompat" suffix. The two suffixes let the 32-bit and
         /// 64-bit checks of one module live side by side, for example Windows7Compat and
         /// Windows764bitCompat. These declarations must be emitted before AddForwardPathIfCheck
         /// refers to the same names in the overall condition.
         /// </summary>
         private void AddForwardPathCompatValue(StringBuilder sb, string modulename, bool x64check)
         {
             string compatname;
             if (x64check == true)
             {
                 compatname = modulename + "64bitCompat";
             }
             else
             {
                 compatname = modulename + "Compat";
             }
             sb.Append("     Dim " + compatname + " As Boolean" + Environment.NewLine);
             if (x64check == true)
             {
                 sb.Append("     If (currentApplication.Modules.X64.RAG = RAG.Green and currentApplication.Modules." + modulename + ".RAG = RAG.Green) Then" + Environment.NewLine);
             }
             else
             {
                 sb.Append("     If (currentApplication.Modules." + modulename + ".RAG = RAG.Green) Then" + Environment.NewLine);
             }
             sb.Append("         " + compatname + " = True" + Environment.NewLine);
             sb.Append("     Else" + Environment.NewLine);
             sb.Append("         " + compatname + " = False" + Environment.NewLine);
             sb.Append("     End If" + Environment.NewLine);
             sb.Append(Environment.NewLine);
         }

         /// <summary>
         /// Appends one term of the overall If condition, using the same variable name that
         /// AddForwardPathCompatValue declared. modcount is the number of terms already written: 0
         /// gives no prefix and anything greater prefixes " and ". For example, a 64-bit Windows7
         /// target followed by the AppV flag gives "Windows764bitCompat = True  and AppVCompat =
         /// True ".
         /// </summary>
         private void AddForwardPathIfCheck(StringBuilder sb, string modulename, bool x64check, int modcount)
         {
             string compatname;
             if (x64check == true)
             {
                 compatname = modulename + "64bitCompat";
             }
             else
             {
                 compatname = modulename + "Compat";
             }
             if (modcount > 0)
             {
                 sb.Append(" and " + compatname + " = True ");
             }
             else
             {
                 sb.Append(compatname + " = True ");
             }
         }

         /// <summary>
         /// Must run before any PreImageChange or ImageChange action is applied, because both
         /// selection methods loop over the two arrays filled here. A failure is rethrown as a new
         /// Exception that carries only the original message text.
         /// </summary>
         private void GetImageProfiles()
         {
             try
             {
                 this._imageprofiles = PlatformFacade.GetImageConfigurationProfiles(false);
                 this._loadedimages = PlatformFacade.GetLoadedImages();
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to Get the Image Profiles because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Picks the loaded image whose OSProductName equals osfamilyname, ignoring case. The loop
         /// does not break, so when several images match, the last one in _loadedimages is used.
         /// That image becomes PreImage on every ModuleImageConfiguration in every profile whose
         /// Identifier matches moduleidentifier. If no image matches, nothing changes. If the
         /// arrays have not been loaded, the NullReferenceException is wrapped in this method's
         /// message.
         /// </summary>
         private void SetModulePreImageSelection(string moduleidentifier, string osfamilyname)
         {
             try
             {
                 OSImageItem myimage = new OSImageItem();
                 bool gotimage = false;
                 foreach (OSImageItem img in _loadedimages)
                 {
                     if (img.OSProductName.ToUpper() == osfamilyname.ToUpper())
                     {
                         myimage = img;
                         gotimage = true;
                     }
                 }
                 if (gotimage == true)
                 {
                     foreach (ImageConfigurationProfile ip in _imageprofiles)
                     {
                         foreach (ModuleImageConfiguration mi in ip.ModuleImageConfigurations)
                         {
                             if (mi.Identifier.ToUpper() == moduleidentifier.ToUpper())
                             {
                                 mi.PreImage = myimage;
                             }
                         }
                     }
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to set the module pre image selection (SetModulePreImageSelection) because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Unlike the pre-image setter, this takes the first matching image, and only one whose
         /// IsSystem is set; it writes Image, not PreImage. ConfigureIEImages is the only code here
         /// that queues this kind of action, for example "IEModule" with "Windows 8.1". When no
         /// system image has that name, no configuration is touched. This method has no try/catch,
         /// so exceptions reach DoConfiguration unwrapped.
         /// </summary>
         private void SetModuleImageSelection(string moduleIdentifier, string osFamilyName)
         {
             var foundImage = _loadedimages.FirstOrDefault(i => i.OSProductName.Equals(osFamilyName, StringComparison.OrdinalIgnoreCase) && i.IsSystem);
             if (foundImage != null)
             {
                 List<ModuleImageConfiguration> foundConfigs = _imageprofiles.SelectMany(ip => ip.ModuleImageConfigurations).Where(ic => ic.Identifier.Equals(moduleIdentifier, StringComparison.OrdinalIgnoreCase)).ToList();
                 foundConfigs.ForEach(mi => mi.Image = foundImage);
             }
         }

         /// <summary>
         /// Saves every profile in _imageprofiles, whether or not any of its module configurations
         /// changed. The first failing save stops the loop, so later profiles are not saved.
         /// </summary>
         private void SaveImageProfiles()
         {
             try
             {
                 foreach (ImageConfigurationProfile ip in _imageprofiles)
                 {
                     PlatformFacade.SaveImageConfigurationProfile(ip);
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to save the image profiles (SaveImageProfiles) because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Works on its own freshly loaded profiles and images, not on _imageprofiles or
         /// _loadedimages, and saves them at once. It takes the first image whose uppercased name
         /// contains "XP" and the first whose name contains the character 7; if none is found, a
         /// new empty OSImageItem is assigned instead. Win7Module configurations get the first
         /// image as PreImage and Win8Module configurations get the second.
         /// </summary>
         private void ConfigureImageSelections()
         {
             ImageConfigurationProfile[] imageprofiles = PlatformFacade.GetImageConfigurationProfiles(false);
             OSImageItem[] loadedimages = PlatformFacade.GetLoadedImages();

             OSImageItem xpimage = new OSImageItem();
             foreach (OSImageItem image in loadedimages)
             {
                 if (image.OSProductName.ToUpper().Contains("XP"))
                 {
                     xpimage = image;
                     break;
                 }
             }

             OSImageItem win7Image = new OSImageItem();
             foreach (OSImageItem image in loadedimages)
             {
                 if (image.OSProductName.ToUpper().Contains("7"))
                 {
                     win7Image = image;
                     break;
                 }
             }

             foreach (ImageConfigurationProfile ip in imageprofiles)
             {
                 foreach (ModuleImageConfiguration mi in ip.ModuleImageConfigurations)
                 {
                     if (mi.Identifier.ToUpper() == "Win7Module".ToUpper())
                     {
                         mi.PreImage = xpimage;
                     }
                 }
             }

             foreach (ImageConfigurationProfile ip in imageprofiles)
             {
                 foreach (ModuleImageConfiguration mi in ip.ModuleImageConfigurations)
                 {
                     if (mi.Identifier.ToUpper() == "Win8Module".ToUpper())
                     {
                         mi.PreImage = win7Image;
                     }
                 }
             }

             foreach(ImageConfigurationProfile ip in imageprofiles)
             {
                 PlatformFacade.SaveImageConfigurationProfile(ip);
             }
         }

         /// <summary>
         /// Generates the script text in four passes that must test the flags in the same order:
         /// Compat variable declarations, the overall If, the CustomField names, and the
         /// CustomField values. The name pass and the value pass each count cfield up from 1, so
         /// CustomFieldN's name and value describe the same target. For example, with only the
         /// Windows 7 64-bit and one IE flag set, CustomField1 is "Windows 7 64-bit RAG" and
         /// CustomField2 is "Internet Explorer RAG". The finished text then updates the script with
         /// the same name, or creates a new one.
         /// </summary>
         void CreateForwardPathScript(string ScriptName, string Description)
         {
             try
             {
                 StringBuilder sb = new StringBuilder();
                 bool win732bit = _globalconfig.Desktop_Target_Windows732bit;
                 bool win764bit = _globalconfig.Desktop_Target_Windows764bit;
                 bool win832bit = _globalconfig.Desktop_Target_Windows832bit;
                 bool win864bit = _globalconfig.Desktop_Target_Windows864bit;
                 bool srv200864bit = _globalconfig.Server_Target_Server200864bit;
                 bool srv200832bit = _globalconfig.Server_Target_Server200832bit;
                 bool srv2008r2 = _globalconfig.Server_Target_Server2008r2;
                 bool srv2012 = _globalconfig.Server_Target_Server2012;
                 // Several version flags collapse into one module check, so choosing any of the
                 // AppV42, AppV45, AppV46SP1 or AppV5 flags emits a single AppV test.
                 bool appvdesk = (_globalconfig.AppV42 || _globalconfig.AppV45 || _globalconfig.AppV46SP1 || _globalconfig.AppV5);
                 bool xenstreamingdesk = (_globalconfig.XenappStreaming5 || _globalconfig.XenappStreaming65 || _globalconfig.XenappStreaming6);
                 bool xenappserv = (_globalconfig.XenApp3 || _globalconfig.XenApp4Above);
                 // Any one of the ten IE732bit through IE1164bit flags makes the script test the
                 // IE module once; the version and bitness chosen do not change the generated
                 // text.
                 bool IE = (_globalconfig.IE732bit || _globalconfig.IE764bit || _globalconfig.IE832bit || _globalconfig.IE864bit || _globalconfig.IE932bit || _globalconfig.IE964bit || _globalconfig.IE1032bit || _globalconfig.IE1064bit || _globalconfig.IE1132bit || _globalconfig.IE1164bit);
                 bool FireFox = false;
                 bool WebKitInc = false;

                 sb.Append("Public Function ForwardPath(ByVal currentApplication As Application) As Output" + Environment.NewLine);
                 sb.Append(" ' This Forward Path script has been automatically created for you based on your" + Environment.NewLine);
                 sb.Append(" ' selections chosen in the Configure Modules Wizard.'");
                 sb.Append(Environment.NewLine);

                 sb.Append("     Dim myForwardpathresult As New Output()" + Environment.NewLine);
                 sb.Append(Environment.NewLine);

                 // Every 64-bit desktop or Server2008SP2 target is passed with x64check true, so
                 // its Compat variable also requires the X64 module to be Green.
                 if (win764bit == true)
                 {
                     AddForwardPathCompatValue(sb, "Windows7", true);
                 }
                 if (win732bit == true)
                 {
                     AddForwardPathCompatValue(sb, "Windows7", false);
                 }

                 if (win864bit == true)
                 {
                     AddForwardPathCompatValue(sb, "Windows8", true);
                 }
                 if (win832bit == true)
                 {
                     AddForwardPathCompatValue(sb, "Windows8", false);
                 }

                 if (srv200864bit == true)
                 {
                     AddForwardPathCompatValue(sb, "Server2008SP2", true);
                 }
                 if (srv200832bit == true)
                 {
                     AddForwardPathCompatValue(sb, "Server2008SP2", false);
                 }

                 // Server2008R2 and Server2012 are always passed with x64check false, so their
                 // checks never involve the X64 module.
                 if (srv2008r2 == true)
                 {
                     AddForwardPathCompatValue(sb, "Server2008R2", false);
                 }

                 if (srv2012 == true)
                 {
                     AddForwardPathCompatValue(sb, "Server2012", false);
                 }

                 if (appvdesk == true)
                 {
                     AddForwardPathCompatValue(sb, "AppV", false);
                 }

                 if (xenstreamingdesk == true)
                 {
                     AddForwardPathCompatValue(sb, "XenAppStreamed", false);
                 }

                 if (xenappserv == true)
                 {
                     AddForwardPathCompatValue(sb, "XenAppHosted", false);
                 }

                 if (IE == true)
                 {
                     AddForwardPathCompatValue(sb, "IE", false);
                 }

                 if (FireFox == true)
                 {
                     AddForwardPathCompatValue(sb, "FireFox", false);
                 }
                 if (WebKitInc == true)
                 {
                     AddForwardPathCompatValue(sb, "WebKit", false);
                 }

                 sb.Append(Environment.NewLine);

                 // The opening parenthesis is written before any term. Each block below adds one
                 // term and then raises modcount, which tells the next term to start with " and ".
                 sb.Append("     If (");
                 int modcount = 0;

                 if (win764bit == true)
                 {
                     AddForwardPathIfCheck(sb, "Windows7", true, modcount);
                     modcount = modcount + 1;
                 }
                 if (win732bit == true)
                 {
                     AddForwardPathIfCheck(sb, "Windows7", false, modcount);
                     modcount = modcount + 1;
                 }

                 if (win864bit == true)
                 {
                     AddForwardPathIfCheck(sb, "Windows8", true, modcount);
                     modcount = modcount + 1;
                 }
                 if (win832bit == true)
                 {
                     AddForwardPathIfCheck(sb, "Windows8", false, modcount);
                     modcount = modcount + 1;
                 }

                 if (srv200864bit == true)
                 {
                     AddForwardPathIfCheck(sb, "Server2008SP2", true, modcount);
                     modcount = modcount + 1;
                 }
                 if (srv200832bit == true)
                 {
                     AddForwardPathIfCheck(sb, "Server2008SP2", false, modcount);
                     modcount = modcount + 1;
                 }

                 if (srv2008r2 == true)
                 {
                     AddForwardPathIfCheck(sb, "Server2008R2", false, modcount);
                     modcount = modcount + 1;
                 }

                 if (srv2012 == true)
                 {
                     AddForwardPathIfCheck(sb, "Server2012", false, modcount);
                     modcount = modcount + 1;
                 }

                 if (appvdesk == true)
                 {
                     AddForwardPathIfCheck(sb, "AppV", false, modcount);
                     modcount = modcount + 1;
                 }

                 if (xenstreamingdesk == true)
                 {
                     AddForwardPathIfCheck(sb, "XenAppStreamed", false, modcount);
                     modcount = modcount + 1;
                 }

                 if (xenappserv == true)
                 {
                     AddForwardPathIfCheck(sb, "XenAppHosted", false, modcount);
                     modcount = modcount + 1;
                 }

                 if (IE == true)
                 {
                     AddForwardPathIfCheck(sb, "IE", false, modcount);
                     modcount = modcount + 1;
                 }

                 if (FireFox == true)
                 {
                     AddForwardPathIfCheck(sb, "FireFox", false, modcount);
                     modcount = modcount + 1;
                 }

                 if (WebKitInc == true)
                 {
                     AddForwardPathIfCheck(sb, "WebKit", false, modcount);
                     modcount = modcount + 1;
                 }

                 // With no target selected, the condition would otherwise be an empty "If ()".
                 // Writing True makes the script always report "All Compatible." with Green.
                 if (modcount == 0)
                 {
                     sb.Append("True");
                 }
                 sb.Append(") Then" + Environment.NewLine);
                 sb.Append("         myForwardpathresult.Outcome = \"All Compatible.\"" + Environment.NewLine);
                 sb.Append("         myForwardpathresult.RAG = RAG.Green" + Environment.NewLine);
                 sb.Append("     Else" + Environment.NewLine);
                 sb.Append("         myForwardpathresult.Outcome = \"Incompatibilities.\"" + Environment.NewLine);
                 sb.Append("         myForwardpathresult.RAG = RAG.Red" + Environment.NewLine);
                 sb.Append("     End If" + Environment.NewLine);
                 sb.Append(Environment.NewLine);

                 // Counts custom field slots from 1. Only selected targets take a slot, so the
                 // slot numbers move when the selection changes.
                 int cfield = 1;
                 if (win764bit == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"Windows 7 64-bit RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }
                 if (win732bit == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"Windows 7 32-bit RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (win864bit == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"Windows 8 64-bit RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }
                 if (win832bit == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"Windows 8 32-bit RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (srv200864bit == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"Server 2008 64-bit RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (srv200832bit == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"Server 2008 32-bit RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (srv2008r2 == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"Server 2008 R2 RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (srv2012 == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"Server 2012 RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (appvdesk == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"App-V RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (xenstreamingdesk == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"XenApp (streamed) RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (xenappserv == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"XenApp Hosted RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (IE == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"Internet Explorer RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (FireFox == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"FireFox RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 if (WebKitInc == true)
                 {
                     sb.Append("     myForwardpathresult.CustomField" + cfield.ToString() + ".Name = \"WebKit RAG\"" + Environment.NewLine);
                     cfield = cfield + 1;
                 }

                 sb.Append(Environment.NewLine);
                 sb.Append(Environment.NewLine);

                 // Reset so the value blocks reuse the same slot numbers that the name blocks just
                 // assigned, in the same order.
                 cfield = 1;

                 if (win764bit == true)
                 {
                     AddForwardPathModuleCheck(sb, "Windows7", cfield, true);
                     cfield = cfield + 1;
                 }
                 if (win732bit == true)
                 {
                     AddForwardPathModuleCheck(sb, "Windows7", cfield, false);
                     cfield = cfield + 1;
                 }

                 if (win864bit == true)
                 {
                     AddForwardPathModuleCheck(sb, "Windows8", cfield, true);
                     cfield = cfield + 1;
                 }
                 if (win832bit == true)
                 {
                     AddForwardPathModuleCheck(sb, "Windows8", cfield, false);
                     cfield = cfield + 1;
                 }

                 if (srv200864bit == true)
                 {
                     AddForwardPathModuleCheck(sb, "Server2008SP2", cfield, true);
                     cfield = cfield + 1;
                 }
                 if (srv200832bit == true)
                 {
                     AddForwardPathModuleCheck(sb, "Server2008SP2", cfield, false);
                     cfield = cfield + 1;
                 }

                 if (srv2008r2 == true)
                 {
                     AddForwardPathModuleCheck(sb, "Server2008R2", cfield, false);
                     cfield = cfield + 1;
                 }

                 if (srv2012 == true)
                 {
                     AddForwardPathModuleCheck(sb, "Server2012", cfield, false);
                     cfield = cfield + 1;
                 }

                 if (appvdesk == true)
                 {
                     AddForwardPathModuleCheck(sb, "AppV", cfield, false);
                     cfield = cfield + 1;
                 }

                 if (xenstreamingdesk == true)
                 {
                     AddForwardPathModuleCheck(sb, "XenAppStreamed", cfield, false);
                     cfield = cfield + 1;
                 }

                 if (xenappserv == true)
                 {
                     AddForwardPathModuleCheck(sb, "XenAppHosted", cfield, false);
                     cfield = cfield + 1;
                 }

                 if (IE == true)
                 {
                     AddForwardPathModuleCheck(sb, "IE", cfield, false);
                     cfield = cfield + 1;
                 }

                 if (FireFox == true)
                 {
                     AddForwardPathModuleCheck(sb, "FireFox", cfield, false);
                     cfield = cfield + 1;
                 }

                 if (WebKitInc == true)
                 {
                     AddForwardPathModuleCheck(sb, "WebKit", cfield, false);
                     cfield = cfield + 1;
                 }

                 sb.Append(Environment.NewLine);
                 sb.Append("     ForwardPath = myForwardpathresult" + Environment.NewLine);
                 sb.Append("End Function" + Environment.NewLine);

                 //Create the actual forward path script here.
                 string fwscript = sb.ToString();

                 // Existing scripts are matched by name, ignoring case. On a match the source is
                 // replaced, saved and made active, and the method returns. Otherwise a new
                 // user-defined script is created with Active set and then made active as well.
                 List<ForwardPathItem> existingscripts = ReportFacade.RetrieveForwardPathLogicDefinitons();
                 bool found = false;
                 foreach (ForwardPathItem existingscript in existingscripts)
                 {
                     if (existingscript.Name.ToUpper() == ScriptName.ToUpper())
                     {
                         found = true;
                         existingscript.Sourcecode = fwscript;
                         ReportFacade.UpdateSingleForwardPathItem(existingscript);
                         ReportFacade.SetActiveForwardPathScript(existingscript);
                         return;
                     }
                 }

                 if (found == false)
                 {
                     ForwardPathItem myitem = new ForwardPathItem();
                     myitem.Name = ScriptName;
                     myitem.Description = Description;
                     myitem.Sourcecode = fwscript;
                     // The new definition is stored with no Username and with Type UserDefined.
                     // The Description argument is used only when a script is created; an existing
                     // script keeps its own description.
                     myitem.Username = null;
                     myitem.Active = true;
                     myitem.Type = ForwardPathType.UserDefined;
                     ReportFacade.CreateNewForwardPathDefinition(myitem);
                     ReportFacade.SetActiveForwardPathScript(myitem);
                 }
             }
             catch (Exception e)
             {
                 // Any failure, whether from building the text or from the ReportFacade calls,
                 // ends up as a single Exception with this prefix and the inner message.
                 throw new Exception("Unable to create the forward path script because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Validates data entered in the wizard process
         /// </summary>
         /// <returns></returns>
         public bool ValidateData()
         {
             // Returns true without checking any field, so the wizard is never stopped at this
             // step.
             return true;
         }

         /// <summary>
         /// Checks if current configure action is already going to be performed
         /// </summary>
         /// <param name="action"></param>
         /// <returns></returns>
         private int DoesConfigActionExist(ConfigAction action)
         {
             for (int i = 0; i < _actionstoperform.Count; i++)
             {
                 ConfigAction act = _actionstoperform[i];
                 if (String.Equals(act.Value, action.Value, StringComparison.InvariantCultureIgnoreCase) && act.Type == action.Type && (action.Type == ActionType.RAGChange || String.Equals(act.Setting, action.Setting, StringComparison.InvariantCultureIgnoreCase)))
                     return i;
             }
             return -1;
         }

         /// <summary>
         /// Sets a configure action to be performed, or updates existing configure action
         /// </summary>
         /// <param name="action"></param>
         private void SetAction(ConfigAction action)
         {
             int found_index = DoesConfigActionExist(action);
             if (found_index == -1)
             {
                 _actionstoperform.Add(action);
             }
             else
             {
                 _actionstoperform[found_index] = action;   
             }
         }

         /// <summary>
         /// Scans the modules in the dictionary's enumeration order and returns the first rule
         /// whose Identifier equals ruleID exactly; case matters here, unlike in SetAction. Modules
         /// whose rule array is null are skipped. When nothing matches, it returns null with
         /// moduleID 0, and every caller checks for null before using moduleID.
         /// </summary>
         private static Rule GetRule(Dictionary<int, Rule[]> rules, string ruleID, out int moduleID)
         {
             foreach (int key in rules.Keys)
             {
                 if (rules[key] != null)
                 {
                     foreach (Rule r in rules[key])
                     {
                         if (r.Identifier == ruleID)
                         {
                             moduleID = key;
                             return RuleFacade.Clone(r);
                         }
                     }
                 }
             }
             moduleID = 0;
             return null;
         }

         /// <summary>
         /// Same search as GetRule but over rule groups. It gives back RuleFacade.Clone of the
         /// match, so the caller's Active change is compared against the unchanged loaded group.
         /// </summary>
         private static RuleGroup GetRuleGroup(Dictionary<int, RuleGroup[]> ruleGroups, string ruleGroupID, out int moduleID)
         {
             foreach (int key in ruleGroups.Keys)
             {
                 if (ruleGroups[key] != null)
                 {
                     foreach (RuleGroup g in ruleGroups[key])
                     {
                         if (g.Identifier == ruleGroupID)
                         {
                             moduleID = key;
                             return RuleFacade.Clone(g);
                         }
                     }
                 }
             }
             moduleID = 0;
             return null;
         }

         /// <summary>
         /// Rebuilds all three dictionaries from scratch for the modules currently licensed. Each
         /// module's groups are fetched first because GetAllRules takes them as an argument.
         /// Dictionary.Add would throw if two licensed modules shared an Id, and that error would
         /// be wrapped with this method's message.
         /// </summary>
         private void GetAllRulesandModules()
         {
             try
             {
                 _mods = ModuleFacade.GetLicensedModules().ToArray();
                 _rules = new Dictionary<int, Rule[]>();
                 _ruleGroups = new Dictionary<int, RuleGroup[]>();
                 _ruleCustomisations = new Dictionary<string, RuleCustomisation>();
                 foreach (RuleModule mod in _mods)
                 {
                     RuleGroup[] groups = RuleFacade.GetAllRuleGroups(mod.Id);
                     _ruleGroups.Add(mod.Id, groups);
                     _rules.Add(mod.Id, RuleFacade.GetAllRules(mod.Id, groups));
                     this.RetrieveRuleCustomisationsByModuleId(mod.Id);
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to retrieve all algorithms and licensed modules because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Adds only identifiers not yet present, so the first module that reports a customisation
         /// for a rule decides the entry.
         /// </summary>
         private void RetrieveRuleCustomisationsByModuleId(int moduleId)
         {
             foreach (var customisation in RuleFacade.GetAllRuleCustomisations(moduleId))
             {
                 if (!this._ruleCustomisations.ContainsKey(customisation.RuleIdentifier))
                 {
                     this._ruleCustomisations.Add(customisation.RuleIdentifier, customisation);
                 }
             }
         }

         /// <summary>
         /// Throws when the id is not in _mods. DoConfiguration only calls it with ids from
         /// GetModuleID, which come from _mods and are checked against -1, so that path never
         /// reaches the throw.
         /// </summary>
         private bool IsModuleActive(int moduleid)
         {
             foreach(RuleModule m in _mods)
             {
                 if(m.Id == moduleid)
                 {
                     return m.Active;
                 }
             }
             throw new Exception("Unable to determine the Active state of the module with id: " + moduleid);
         }

         /// <summary>
         /// Finds the loaded copy by identifier, which also fixes the module, and reports whether
         /// its Active flag differs from the requested one. A rule not found in _rules returns
         /// true, so it is queued anyway. Example: loaded Active true with a queued Off returns
         /// true and the rule is saved; a queued On returns false and nothing is sent.
         /// </summary>
         private bool ActiveStateNeedsUpdate(Rule ruletoupdate)
         {
             foreach (int key in _rules.Keys)
             {
                 foreach (Rule r in _rules[key])
                 {
                     if (r.Identifier == ruletoupdate.Identifier)
                     {
                         if (r.Active != ruletoupdate.Active)
                         {
                             return true;
                         }
                         else
                         {
                             return false;
                         }
                     }
                 }
             }
             return true;
         }

         /// <summary>
         /// Same comparison as the Rule overload but against _ruleGroups, so a group whose Active
         /// state already matches is never re-saved.
         /// </summary>
         private bool ActiveStateNeedsUpdate(RuleGroup ruleGroupToUpdate)
         {
             foreach (int key in _ruleGroups.Keys)
             {
                 foreach (RuleGroup rg in _ruleGroups[key])
                 {
                     if (rg.Identifier == ruleGroupToUpdate.Identifier)
                     {
                         if (rg.Active != ruleGroupToUpdate.Active)
                         {
                             return true;
                         }
                         else
                         {
                             return false;
                         }
                     }
                 }
             }
             return true;
         }

         /// <summary>
         /// Creates the module's list on first use and appends to it. It does not check for a rule
         /// already in the list; the de-duplication in SetAction is what normally keeps one entry
         /// per rule. The dictionary must already exist, so this can only run inside
         /// DoConfiguration.
         /// </summary>
         private void SetUpdateRule(int module_id, Rule rule)
         {
             try
             {
                 if (_rulesToUpdate.ContainsKey(module_id))
                 {
                     //Safe to set that this module needs to be updated (so rules are sent back to server later).
                     _rulesToUpdate[module_id].Add(rule);
                 }
                 else
                 {
                     _rulesToUpdate.Add(module_id, new List<Rule>());
                     _rulesToUpdate[module_id].Add(rule);
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to set the update rule (SetUpdateRule) because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Mirrors SetUpdateRule for rule groups, using the dictionary that UpdateRuleGroups later
         /// sends.
         /// </summary>
         private void SetUpdateRuleGroup(int moduleID, RuleGroup ruleGroup)
         {
             try
             {
                 if (_ruleGroupsToUpdate.ContainsKey(moduleID))
                 {
                     //Safe to set that this module needs to be updated (so rule groups are sent back to server later).
                     _ruleGroupsToUpdate[moduleID].Add(ruleGroup);
                 }
                 else
                 {
                     _ruleGroupsToUpdate.Add(moduleID, new List<RuleGroup>());
                     _ruleGroupsToUpdate[moduleID].Add(ruleGroup);
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to set the update rule group (SetUpdateRuleGroup) because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Creates the module's list on first use and appends the customisation. Unlike the two
         /// methods above it has no try/catch, so failures reach DoConfiguration unwrapped.
         /// </summary>
         private void SetModuleCustomisation(int moduleID, RuleCustomisation customisation)
         {
             if (_modulecustomisations.ContainsKey(moduleID))
             {
                 _modulecustomisations[moduleID].Add(customisation);
             }
             else
             {
                 _modulecustomisations.Add(moduleID, new List<RuleCustomisation>());
                 _modulecustomisations[moduleID].Add(customisation);
             }
         }

         /// <summary>
         /// Sends one SaveRules call per module, containing only the rules that
         /// ActiveStateNeedsUpdate flagged. The first failing module stops the loop, so modules
         /// after it are not saved.
         /// </summary>
         private void UpdateRules()
         {
             try
             {
                 foreach (int module_id in _rulesToUpdate.Keys)
                 {
                     RuleFacade.SaveRules(module_id, _rulesToUpdate[module_id].ToArray(), true);
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to update algorithms (UpdateRules) because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// One SaveRuleGroups call per module with its changed groups. It runs after UpdateRules
         /// in DoConfiguration.
         /// </summary>
         private void UpdateRuleGroups()
         {
             try
             {
                 foreach (int moduleID in _ruleGroupsToUpdate.Keys)
                 {
                     RuleFacade.SaveRuleGroups(moduleID, _ruleGroupsToUpdate[moduleID].ToArray(), true);
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to update algorithm groups (UpdateRuleGroups) because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Reads report customisations and deletes, in one call, every one whose Name equals
         /// "SETTINGWIZARD" exactly, case included. When there are none, no delete is sent. A null
         /// read result is thrown as an error, and the catch below wraps that too, so the final
         /// message carries both prefixes.
         /// </summary>
         private void DeleteCustomisations()
         {
             try
             {
                 List<int> customisationids = new List<int>();
                 ReportCustomisation[] customs = CustomisationFacade.ReadReportCustomisation(new int[0]);
                 if (customs != null)
                 {
                     foreach (ReportCustomisation c in customs)
                     {
                         if (c.Name == "SETTINGWIZARD")
                         {
                             customisationids.Add(c.Id);
                         }
                     }
                     if (customisationids.Any())
                     {
                         CustomisationFacade.DeleteReportCustomisation(customisationids.ToArray());
                     }
                 }
                 else
                 {
                     throw new Exception("Unable to delete prior customisations because the ReadReportCustomisation facade returned a NULL value. This can occur if the server has become unreachable.");
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to delete prior customisations because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Earlier wizard customisations are deleted before new ones are built. For each module it
         /// starts from GetDefaultCustomisation and either appends each queued RuleCustomisation or
         /// copies its RAG and Hidden onto the existing entry. It then sets Orig_rag to the loaded
         /// rule's RAG. Trace: Orig_rag starts at 0; for a matching rule with RAG 10 the test is
         /// true and Orig_rag becomes 10; for RAG 0 it stays 0. A rule missing from _rules also
         /// leaves 0.
         /// </summary>
         private void UpdateCustomisations()
         {
             DeleteCustomisations();

             try
             {
                 foreach (int moduleID in _modulecustomisations.Keys)
                 {
                     // GetModuleIdentifier returns an empty string for an unknown id. Every key in
                     // _modulecustomisations comes from GetRule, whose ids are _rules keys built
                     // from _mods.
                     ReportCustomisation cust = CustomisationFacade.GetDefaultCustomisation(GetModuleIdentifier(moduleID));
                     cust.Description = "Setting created by configuration wizard";
                     bool savecustomisation = false;
                     foreach (RuleCustomisation rulecust in _modulecustomisations[moduleID])
                     {
                         // SingleOrDefault throws if the default customisation holds two entries
                         // for the same RuleIdentifier; the catch below reports that as a
                         // customisation update failure.
                         var foundcust = cust.RuleCustomisations.SingleOrDefault(c => c.RuleIdentifier == rulecust.RuleIdentifier);
                         if (foundcust == null)
                         {
                             cust.RuleCustomisations = cust.RuleCustomisations.Union(new RuleCustomisation[] { rulecust }).ToArray();
                             foundcust = rulecust;
                         }
                         else
                         {
                             foundcust.RAG = rulecust.RAG;
                             foundcust.Hidden = rulecust.Hidden;
                         }
                         foundcust.Description = "Modified by configuration Wizard";
                         foundcust.Orig_rag = 0;
                         foreach (Rule r in _rules[moduleID])
                         {
                             if (r.Identifier == foundcust.RuleIdentifier)
                             {
                                 if (r.RAG != foundcust.Orig_rag || foundcust.Orig_rag == null)
                                 {
                                     foundcust.Orig_rag = r.RAG;
                                     break; 
                                 }
                             }
                         }
                         // Set for every queued entry, so any module present in
                         // _modulecustomisations has a non-empty list and is saved.
                         savecustomisation = true;
                     }
                     if (savecustomisation)
                     {
                         CustomisationFacade.CreateOrUpdateReportCustomisation(cust);
                     }
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to update algorithm customisations because of the following exception: " + e.Message);
             }
         }

         private void UpdateModules()
         {
             try
             {
                 // When no module state changes, no call is made. Otherwise the whole dictionary
                 // goes to the server in one SetLicencedActiveModules call.
                 if (_modulesactive.Count > 0)
                 {
                     ModuleFacade.SetLicencedActiveModules(_modulesactive, false);
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to update the module active states because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Returns the Identifier of the first module with this Id, or an empty string when none
         /// matches.
         /// </summary>
         private string GetModuleIdentifier(int moduleID)
         {
             foreach (RuleModule mod in _mods.Where(mod => mod.Id == moduleID))
             {
                 return mod.Identifier;
             }
             return "";
         }

         /// <summary>
         /// Case-insensitive lookup that returns -1 when no module in _mods has this identifier.
         /// DoConfiguration uses that -1 to skip ModuleOnOff actions for modules that
         /// GetLicensedModules did not return.
         /// </summary>
         private int GetModuleID(string identifier)
         {
             foreach (RuleModule mod in _mods.Where(mod => String.Equals(mod.Identifier, identifier, StringComparison.InvariantCultureIgnoreCase)))
             {
                 return mod.Id;
             }
             return -1; //Should never occur
         }

         public string Message
         {
             get;
             set;
         }

         public string MessageDetails
         {
             get;
             set;
         }

         public STATE State
         {
             get;
             set;
         }

         public int NumberOfTasks
         {
             // Fixed at one task; the progress the wizard shows does not depend on how many
             // actions are queued.
             get { return 1; }
         }

         public void AddPath()
         {
        
         }

         public void Run()
         {
         }

         /// <summary>
         /// Returns the list of configuration options to change and the setting for those options as a list that is simply displayed on the last page of the wizard.
         /// </summary>
         /// <returns></returns>
         public List<ConfigAction> GetActionsToPerform()
         {
             // Hides ModuleOnOff actions whose Value exactly matches, case included, the
             // Identifier of a module in _mods; every other action is returned. For example, an
             // Off for "Win7Module" is hidden when that module was loaded. _mods is only filled by
             // DoConfiguration, so calling this earlier throws.
             return
                 _actionstoperform.Where(
                     c =>
                         c.Type != ActionType.ModuleOnOff ||
                         !_mods.Select(m => m.Identifier).Contains(c.Value)).ToList();
         }

         public List<ConfigAction> GetBlockedActions()
         {
             // Applies the same filter to the actions that ProcessSolutionDependencies held back,
             // for display next to the performed list.
             return _blockedActions.Where(
                     c =>
                         c.Type != ActionType.ModuleOnOff ||
                         !_mods.Select(m => m.Identifier).Contains(c.Value)).ToList();
         }

         /// <summary>
         /// This methods builds up a list of configuration options to change based on the users selection. Rule On/Off and Groups On/Off state is set based on algorithm name, NOT id.
         /// </summary>
         public void DoConfiguration(FirstRunGlobalData data)
         {
             // Replaces only the live selections. _initialGlobalConfig keeps the constructor's
             // snapshot, which ManageModulesChanges compares against.
             _globalconfig = data;

             // Loaded first because PreImageChange and ImageChange actions modify these arrays
             // inside the loop below.
             GetImageProfiles();
             // Must come before ConfigureRuleGroups, which reads _rules and _ruleGroups, and
             // before the loop, which resolves every action against them.
             GetAllRulesandModules();
             // TurnOffEverything queues the baseline Off and RAG-0 actions first, so the calls
             // after it can replace those entries through SetAction wherever the selections need
             // something else.
             TurnOffEverything();
             ConfigureIESelection();
             ConfigureIEImages();
             Configure();
             // Blocked Off actions are removed before ConfigureRuleGroups runs, so a group is
             // never switched off because of a rule Off that will not be applied.
             _blockedActions = this.ProcessSolutionDependencies();
             ConfigureRuleGroups();
             // The four pending dictionaries are rebuilt on every run, just before the loop that
             // fills them.
             _rulesToUpdate = new Dictionary<int, List<Rule>>();
             _ruleGroupsToUpdate = new Dictionary<int, List<RuleGroup>>();
             _modulecustomisations = new Dictionary<int, List<RuleCustomisation>>();
             _modulesactive = new Dictionary<int, bool>();
             // Each action is checked against all six types in turn; the types are exclusive, so
             // at most one branch runs for any action. Identifiers that resolve to nothing in the
             // loaded modules are skipped silently.
             foreach (ConfigAction action in _actionstoperform)
             {
                 int modId = 0;
                 if (action.Type == ActionType.RuleOnOff)
                 {
                     Rule algo = GetRule(_rules, action.Value, out modId);
                     if (algo != null)
                     {
                         if (action.Action == Action.Off)
                         {
                             algo.Active = false;
                         }
                         if (action.Action == Action.On)
                         {
                             algo.Active = true;
                         }
                         // Only a real change is queued for saving. The same check also records
                         // the owning module for reassessment, so re-asserting an unchanged rule
                         // neither saves it nor marks its module.
                         if (ActiveStateNeedsUpdate(algo))
                         {
                             this.SetUpdateRule(modId, algo);
                             this.ExtractModuleIdentifierById(modId);
                         }
                     }
                 }
                 if (action.Type == ActionType.RuleGroupOnOff)
                 {
                     RuleGroup ruleGroup = GetRuleGroup(_ruleGroups, action.Value, out modId);
                     if (ruleGroup != null)
                     {
                         if (action.Action == Action.Off)
                         {
                             ruleGroup.Active = false;
                         }
                         if (action.Action == Action.On)
                         {
                             ruleGroup.Active = true;
                         }
                         if (ActiveStateNeedsUpdate(ruleGroup))
                         {
                             SetUpdateRuleGroup(modId, ruleGroup);
                             this.ExtractModuleIdentifierById(modId);
                         }
                     }
                 }
                 // The Setting is parsed with Convert.ToInt32 outside any try/catch, so a
                 // non-numeric Setting escapes DoConfiguration as a FormatException. Example:
                 // VMSOFFICE_001 with Amber gives "5", which parses to 5. If the rule's RAG is
                 // already 5, nothing is queued.
                 if (action.Type == ActionType.RAGChange)
                 {
                     Rule algo = GetRule(_rules, action.Value, out modId);
                     if (algo != null)
                     {
                         RuleCustomisation c = new RuleCustomisation();
                         c.RuleIdentifier = action.Value;
                         c.RAG = Convert.ToInt32(action.Setting);
                         // When the target differs from the rule's own RAG, the customisation is
                         // always queued. The module is marked as modified only when no
                         // customisation existed or the existing one has a different RAG. Example:
                         // rule RAG 10, existing customisation 5, target 5 queues the
                         // customisation but does not mark the module.
                         if (algo.RAG != c.RAG)
                         {
                             this.SetModuleCustomisation(modId, c);
                             if (_ruleCustomisations.ContainsKey(algo.Identifier))
                             {
                                 if (_ruleCustomisations[algo.Identifier].RAG != c.RAG)
                                 {
                                     ExtractModuleIdentifierById(modId);
                                 }
                             }
                             else
                             {
                                 ExtractModuleIdentifierById(modId);
                             }
                         }
                     }
                 }
                 // Only state changes enter _modulesactive: Off for a module that is currently
                 // active, On for one that is not. Dictionary.Add throws if two actions reach the
                 // same module id.
                 if (action.Type == ActionType.ModuleOnOff)
                 {
                     int id = GetModuleID(action.Value);
                     if (id != -1)
                     {
                         if (action.Action == Action.Off)
                         {
                             if (IsModuleActive(id))
                             {
                                 _modulesactive.Add(id, false);
                             }
                         }
                         if (action.Action == Action.On)
                         {
                             if (IsModuleActive(id) == false)
                             {
                                 _modulesactive.Add(id, true);
                             }
                         }
                     }
                 }
                 // Value carries the module identifier and Setting the OS product name. When
                 // several PreImageChange entries target one module, each is applied in queue
                 // order, so the last one decides the PreImage.
                 if (action.Type == ActionType.PreImageChange)
                 {
                     string moduleidentifier = action.Value;
                     string osfamilyname = action.Setting;
                     this.SetModulePreImageSelection(moduleidentifier, osfamilyname);
                 }
                 if (action.Type == ActionType.ImageChange)
                 {
                     this.SetModuleImageSelection(action.Value, action.Setting);
                 }
             }
             // Runs after the loop because ProcessModifiedModules reads _modulesactive, and before
             // the updates so the module lists are complete even if a later save fails.
             this.ManageModulesChanges();
             UpdateRules();
             UpdateRuleGroups();
             UpdateCustomisations();
             UpdateModules();
             
             CreateForwardPathScript("My Enterprise Selections", "This is an auto generated scenario which is customised based on the selections chosen using the Configure Modules Wizard."); //Forward path script specifically for new setting wizard.

             // Saved last, after all PreImage and Image assignments from the loop have been made
             // in memory.
             SaveImageProfiles();
         }

         private List<ConfigAction> ProcessSolutionDependencies()
         {
             // The dictionary is used as module identifier to required rule identifiers: a module
             // key blocks turning that module off, and a rule found in any value collection blocks
             // turning that rule off.
             var dependencies = PluginDispatcher.GetDependencies();
             var blockedActions = new List<ConfigAction>();
             foreach (ConfigAction action in _actionstoperform)
             {
                 // Only Off actions can be blocked. On actions and RAG changes for the same rules
                 // still go through.
                 if (action.Type == ActionType.RuleOnOff && action.Action == Action.Off && dependencies.Values.Any(v => v.Contains(action.Value)))
                 {
                     blockedActions.Add(action);
                 }
                 if (action.Type == ActionType.ModuleOnOff && action.Action == Action.Off && dependencies.ContainsKey(action.Value))
                 {
                     blockedActions.Add(action);
                 }
             }
             // Removes the blocked entries from the live queue, so DoConfiguration never applies
             // them and the affected rules and modules keep their loaded state.
             _actionstoperform.RemoveAll(x=>blockedActions.Contains(x));
             return blockedActions;
         }

         private void ManageModulesChanges()
         {
             var globalBefore = new Dictionary<string, bool>();
             var globalAfter = new Dictionary<string, bool>();
             // Reflection reads every public property of FirstRunGlobalData. Only properties
             // holding a bool take part, so other members of the selection object are ignored.
             var properties = typeof(FirstRunGlobalData).GetProperties();
             foreach (var property in properties)
             {
                 if (property.GetValue(_initialGlobalConfig, null) is bool)
                 {
                     globalBefore.Add(property.Name, (bool) property.GetValue(_initialGlobalConfig, null));
                 }
                 if (property.GetValue(_globalconfig, null) is bool)
                 {
                     globalAfter.Add(property.Name, (bool) property.GetValue(_globalconfig, null));
                 }
             }
             // actual starts with every such bool set to false and is then set true only where the
             // snapshot was false and the current value is true. Example: DoingDesktopMigration
             // and Desktop_Target_Windows764bit both switched from false to true end up true in
             // actual. A flag that was already true before the wizard stays false, so its module
             // is not reported again.
             var actual = new FirstRunGlobalData();
             foreach (var prop in globalBefore.Keys)
             {
                 var prop1 = typeof (FirstRunGlobalData).GetProperty(prop);
                 prop1.SetValue(actual, false, null);
                 if (!globalBefore[prop] && globalAfter[prop])
                 {
                     prop1.SetValue(actual, globalAfter[prop], null);
                 }
             }
             ProcessModifiedModules(actual);
         }

         /// <summary>
         /// Receives the newly-true flags built by ManageModulesChanges, not the full selection. A
         /// Doing* flag that was already on therefore reads false here. In "!DoingX &amp;&amp; ..."
         /// terms this takes the Virtos branch, for example when Virtos_Win7 was newly chosen while
         /// desktop migration was on before.
         /// </summary>
         private void ProcessModifiedModules(FirstRunGlobalData config)
         {
             //code to determine the module identifiers that need to be reported on for modules that have either been added or remvoved during the wizard.  It will then store this values in the _modifiedModuleIdentifiers for consumption later on by report manager.
             if (config.DoingVirtualisationMigration)
             {
                 if (config.AppV42 || config.AppV45 || config.AppV46SP1 || config.AppV5)
                 {
                     _modifiedModuleIdentifiers.Add("VirtualisationRuleModule");
                 }
                 
             }
             if (config.DoingXenappHosted)
             {
                 if (config.XenApp3 || config.XenApp4Above)
                 {
                     _modifiedModuleIdentifiers.Add("XenAppRuleModule");
                 }
             }
             if (config.DoingVirtualisationMigration)
             {
                 if (config.XenappStreaming5 || config.XenappStreaming65 || config.XenappStreaming6)
                 {
                     _modifiedModuleIdentifiers.Add("ObrotroAppStreamModule");
                 }
             }
             // When DoingDesktopMigration is false in the newly-true flags, a newly selected
             // legacy Virtos_WinXP or Virtos_WinVista flag adds its module.
             if (!config.DoingDesktopMigration && config.Virtos_WinXP)
             {
                 _modifiedModuleIdentifiers.Add("XPRuleModule");
             }
             if (!config.DoingDesktopMigration && config.Virtos_WinVista)
             {
                 _modifiedModuleIdentifiers.Add("VistaRuleModule");
             }
             // && binds tighter than ||, so this reads as (not desktop migration and Virtos_Win7)
             // or (desktop migration and a Windows 7 32- or 64-bit target). The Win8Module test
             // below uses the same pattern.
             if (!config.DoingDesktopMigration && config.Virtos_Win7 || (config.DoingDesktopMigration && (config.Desktop_Target_Windows732bit || config.Desktop_Target_Windows764bit)))
             {
                 _modifiedModuleIdentifiers.Add("Win7Module");
             }
             if (!config.DoingDesktopMigration && config.Virtos_Win8 || (config.DoingDesktopMigration && (config.Desktop_Target_Windows832bit || config.Desktop_Target_Windows864bit)))
             {
                 _modifiedModuleIdentifiers.Add("Win8Module");
             }
             // Any newly chosen 64-bit desktop target, the 64-bit Server 2008 target, or a 64-bit
             // IE flag adds the x64 module, independent of which Doing* flags are set.
             if (config.Desktop_Target_Windows764bit || config.Desktop_Target_Windows864bit || config.Server_Target_Server200864bit || config.IE764bit || config.IE864bit || config.IE964bit || config.IE1064bit || config.IE1164bit)
             {
                 _modifiedModuleIdentifiers.Add("x64BitModule");
             }
             if (config.DoingWebApplications)
             {
                 if (config.IE732bit || config.IE832bit || config.IE932bit || config.IE1032bit || config.IE1132bit || config.IE764bit || config.IE864bit || config.IE964bit || config.IE1064bit || config.IE1164bit)
                 {
                     _modifiedModuleIdentifiers.Add("IEModule");
                 }
             }
             if (config.DoingWebApplications && config.FireFox)
             {
                 _modifiedModuleIdentifiers.Add("FFModule");
             }
             if (config.DoingWebApplications && config.WebKit)
             {
                 _modifiedModuleIdentifiers.Add("WebKitModuleModule");
             }
             if (!config.DoingServerMigration && config.Virtos_Server2003)
             {
                 _modifiedModuleIdentifiers.Add("Win2003RuleModule");
             }
             // Same precedence pattern: (not server migration and Virtos_Server2008) or (server
             // migration and a Server 2008 32- or 64-bit target).
             if (!config.DoingServerMigration && config.Virtos_Server2008 || (config.DoingServerMigration && (config.Server_Target_Server200832bit || config.Server_Target_Server200864bit)))
             {
                 _modifiedModuleIdentifiers.Add("Win2008RuleModule");
             }
             // The second clause pairs Virtos_Server2008R2 with the target flag rather than with
             // DoingServerMigration, so a new Server2008r2 target alone does not add this
             // identifier. The Server2012 test below is built the same way.
             if (!config.DoingServerMigration && config.Virtos_Server2008R2 || (config.Virtos_Server2008R2 && config.Server_Target_Server2008r2))
             {
                 _modifiedModuleIdentifiers.Add("Win2008R2Module");
             }
             if (!config.DoingServerMigration && config.Virtos_Server2012 || (config.Virtos_Server2012 && config.Server_Target_Server2012))
             {
                 _modifiedModuleIdentifiers.Add("Win2012Module");
             }
             // Modules that the action loop switched on are added through
             // ExtractModuleIdentifierById, which skips identifiers already listed. The string Add
             // calls above do not check for duplicates, but ExtractModulesInfo only tests
             // membership, so duplicates do no harm.
             foreach (var activeModule in _modulesactive.Where(ma => ma.Value))
             {
                 ExtractModuleIdentifierById(activeModule.Key);
             }
             ExtractModulesInfo(_modifiedModuleIdentifiers);
         }

         /// <summary>
         /// First throws if no module has this Id. Every caller passes an id taken from _rules,
         /// _ruleGroups or _modulesactive, and all of those are built from _mods.
         /// </summary>
         private void ExtractModuleIdentifierById(int moduleId)
         {
             RuleModule t = _mods.Where(m => m.Id == moduleId).First();
             if (_modifiedModuleIdentifiers.Contains(t.Identifier) == false)
             {
                 _modifiedModuleIdentifiers.Add(t.Identifier);
             }
         }

         private void ExtractModulesInfo(List<string> moduleNames)
         {
             var desktop = "WebApp Compatibility Manager";
             var quality = "Quality Manager";
             var virtualisation = "Virtualisation Manager";
             var sbc = "SBC Manager";
             var ordered = new List<string> { quality ,virtualisation , desktop , sbc  };
             // Modules are sorted by the position of their ProductName in the ordered list, then
             // by ProductName, then by Identifier. A ProductName not in the list gets IndexOf -1
             // and so sorts before every listed one. Only modules that are in moduleNames and have
             // Licensed set are appended, keeping the two public lists index-aligned.
             foreach (var module in _mods.OrderBy(x => ordered.IndexOf(x.ProductName)).ThenBy(x => x.ProductName).ThenBy(x => x.Identifier))
             {
                 if (moduleNames.Contains(module.Identifier) && module.Licensed)
                 {
                     ModifiedModuleTitles.Add(module.Name);
                     ModifiedModuleIds.Add(module.Id);
                 }
             }
         }

         public void TurnOffEverything()
         {
             try
             {
                 // Queues Off for twelve module identifiers as the default state. Configure and
                 // ConfigureIESelection replace an entry with On whenever the selections need that
                 // module.
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "x64BitModule"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "Win7Module"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "Win8Module"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "Win2008RuleModule"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "Win2008R2Module"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "Win2012Module"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "VirtualisationRuleModule"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "XenAppRuleModule"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "ObrotroAppStreamModule"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "IEModule"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "FFModule"));
                 SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "WebKitModuleModule"));
                 // With web applications chosen, every IE rule name is queued Off first, so
                 // ConfigureIESelection ends up switching on only the rule sets of the chosen
                 // versions.
                 if (_globalconfig.DoingWebApplications)
                 {
                     this.PerformModuleAction(typeof(BriveTor.ASM.Common.RMA.ASM_IEModule.RuleNames), Action.Off);
                 }
                 //Windows 7 Module - Global Algorithms
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W7_GLOB_CACLS"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W7_GLOB_ICACLS"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W7_GLOB_SETACL"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W7_GLOB_LOCK"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W7_GLOB_HCP_CA_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W7_GLOB_HCP_DRLOC_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W7_GLOB_HCP_FILE_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W7_GLOB_HCP_INI_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W7_GLOB_HCP_PROP_001"));

                 //Windows 8 Module - Global Algorithms
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_GLOB_CACLS"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_GLOB_ICACLS"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_GLOB_SETACL"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_GLOB_LOCK"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_GLOB_HCP_CA_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_GLOB_HCP_DRLOC_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_GLOB_HCP_FILE_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_GLOB_HCP_INI_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_GLOB_HCP_PROP_001"));

                 // Windows 7 Module - Global Algorithms
                 SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_CACLS", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_ICACLS", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_SETACL", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_LOCK", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_CA_001", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_DRLOC_001", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_FILE_001", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_INI_001", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_PROP_001", "0"));

                 // Windows 8 Module - Global Algorithms
                 SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_CACLS", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_ICACLS", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_SETACL", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_LOCK", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_CA_001", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_DRLOC_001", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_FILE_001", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_INI_001", "0"));
                 SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_PROP_001", "0"));

                 //Server Master - Windows Server 2003 Rules
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "TREG_2003_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "TREG_2003_002"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "TFILE_2003_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "TFILE_2003_002"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "TSR_2003_001"));

                 //Server Master - Windows Server 2008 Rules
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "TREG_2008_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "TREG_2008_002"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "TFILE_2008_001"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "TFILE_2008_002"));
                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "TSR_2008_001"));
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to initially turn off algorithms because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// Does nothing unless DoingWebApplications is set. The version blocks are cumulative
         /// because each condition includes every later version. Example: IE1064bit alone runs the
         /// IE7, x64, IE8, IE9 and IE10 blocks but not the IE11 block. When no IE flag is set,
         /// IEModule is queued Off while FFModule and WebKitModuleModule follow their own flags.
         /// </summary>
         public void ConfigureIESelection()
         {
             try
             {
                 if (_globalconfig.DoingWebApplications)
                 {
                     if (_globalconfig.FireFox)
                     {
                         SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "FFModule"));
                     }
                     if (_globalconfig.WebKit)
                     {
                         SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "WebKitModuleModule"));
                     }
                     if (_globalconfig.IE732bit || _globalconfig.IE764bit || _globalconfig.IE832bit || _globalconfig.IE864bit || _globalconfig.IE932bit || _globalconfig.IE964bit || _globalconfig.IE1032bit || _globalconfig.IE1064bit || _globalconfig.IE1132bit || _globalconfig.IE1164bit )
                     {
                         SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "IEModule"));
                         //IE7
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_SCRIPT_UA_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_CLIENT_ALL_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_CLIENT_MISSING_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_DISABLE_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_EXTERNAL_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_NOTSAFESCRIPTING_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_SERVER_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_ZINTERNET_SCRIPT_DISABLED_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_ZINTRA_SCRIPT_DISABLED_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_CSS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_CSS_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_CSS_003"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_CSS_004"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_CSS_005"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_CSS_006"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_OBS_CDF_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_OBS_MIME_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_OBS_PROTO_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_OS_VDEPNX_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_OS_INET_GOPHER_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_OS_UAC_015a"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_OS_UAC_015b"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_OS_UAC_017a"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_OS_UAC_017b"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_OS_UAC_022a"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_OS_UAC_022b"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_PAGE_EXT_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_PAGE_BASE_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_PAGE_OBJECT_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_PAGE_PROLOG_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_BHO_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_EXTERNAL_PLUGINS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_PLUGINS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_SCRIPT_VERSION_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_SCRIPT_DHTML_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_SCRIPT_OPENER_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE7_SCRIPT_STATUSBAR_001"));
                         // IE8_SCRIPT_UA_001 is queued here and again in the IE8 block; SetAction
                         // keeps a single entry for it.
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_UA_001"));
                     }
                     else
                     {
                         SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.Off, "IEModule"));
                     }

                     // The two x64 rules are added only when a 64-bit IE flag is chosen, on top of
                     // the version blocks.
                     if (_globalconfig.IE764bit || _globalconfig.IE864bit || _globalconfig.IE964bit || _globalconfig.IE1064bit || _globalconfig.IE1164bit )
                     {
                         //IE x64
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_x64_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_x64_002"));
                     }
                     if (_globalconfig.IE832bit || _globalconfig.IE864bit || _globalconfig.IE932bit || _globalconfig.IE964bit|| _globalconfig.IE1032bit || _globalconfig.IE1064bit || _globalconfig.IE1132bit || _globalconfig.IE1164bit )
                     {
                         //IE8
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_SAFESCRIPTINGBLOCKED_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_UNSIGNED_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_CSS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_CSS_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_OBS_ANIM_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_PAGE_ENCODE_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_PAGE_HTTPS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_PAGE_UPLOAD_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_ATTR_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_ATTR_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_CASE_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_CLASS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_DOM_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_DOM_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_DOM_003"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_JSON_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_FSO_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_SRC_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_UA_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE8_SCRIPT_URLHASH_001"));
                     }
                     if (_globalconfig.IE932bit || _globalconfig.IE964bit || _globalconfig.IE1032bit || _globalconfig.IE1064bit || _globalconfig.IE1132bit || _globalconfig.IE1164bit )
                     {
                         //IE9
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE_AX_PROVIDED_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_PAGE_FRAME_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_DOM_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_DOM_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_DOM_003"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_DOM_004"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_DOM_005"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_DOM_006"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_MIME_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_MOUSE_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_XML_001"));

                         //framework
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_CSS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_LIB_DOJO_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_LIB_JQUERY_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_LIB_JQUERY_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_LIB_MOOTOOLS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_LIB_PROTOTYPE_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_LIB_SCRIPTACULOUS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_PAGE_AUTOBIND_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_PAGE_FRAME_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_PAGE_OBJECT_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_DOM_007"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_DOM_008"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_DOM_009"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_DOM_010"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_LANG_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_LANG_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_SCRIPT_MATH_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_XSLT_PROCESS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_XSLT_PROCESS_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE9_XSLT_PROCESS_003"));
                     }

                     if (_globalconfig.IE1032bit || _globalconfig.IE1064bit || _globalconfig.IE1132bit || _globalconfig.IE1164bit)
                     {
                         //IE10
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_CSS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_OBS_VML_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_PAGE_COMMENTS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_PAGE_NAMESPACES_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_PAGE_XML_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_SCRIPT_DOM_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_SCRIPT_DOM_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_SCRIPT_DOM_003"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_SCRIPT_DOM_004"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_SCRIPT_EVENTS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE10_SCRIPT_EVENTS_002"));
                     }

                     if (_globalconfig.IE1132bit || _globalconfig.IE1164bit)
                     {
                         //IE11
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_DOM_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_EVENTS_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_EVENTS_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_EVENTS_003"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_EXEC_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_LOAD_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_POPUP_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_SCROLL_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_SELECTION_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_SIZE_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_STYLE_001"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_STYLE_002"));
                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "IE11_SCRIPT_XDR_001"));
                     }
                 }
             }
             catch (Exception e)
             {
                 throw new Exception(string.Format("Unable to configure web algorithms because of the following exception: {0}", e.Message));
             }
         }

         public void ConfigureIEImages()
         {
             // The image is chosen only for web application runs; otherwise no ImageChange is
             // queued and IEModule keeps its stored image.
             if (!_globalconfig.DoingWebApplications) return;

             bool use81 = false;

             bool target7 = _globalconfig.Desktop_Target_Windows732bit || _globalconfig.Desktop_Target_Windows764bit;
             bool target8 = _globalconfig.Desktop_Target_Windows832bit || _globalconfig.Desktop_Target_Windows864bit;
             // target81 holds the IE10 flags and target811 the IE11 flags.
             bool target81 = _globalconfig.IE1032bit || _globalconfig.IE1064bit;
             bool target811 = _globalconfig.IE1132bit || _globalconfig.IE1164bit;
             // With desktop migration, 8.1 is used when both Windows 7 and 8 targets exist and
             // IE10 or IE11 is chosen, or when only a Windows 8 target exists with IE10 or IE11. A
             // Windows 7-only target always gives "Windows 7". Without desktop migration, only the
             // IE10 and IE11 flags decide. Example: a Windows 8 64-bit target with IE9 only gives
             // "Windows 7".
             if (_globalconfig.DoingDesktopMigration)
             {
                 if (target7 && target8)
                 {
                     use81 = target811 || target81;
                 }
                 else if (target8 && (target811 || target81))
                 {
                     use81 = true;
                 }
             }
             else
             {
                 use81 = target811 || target81;
             }
             // The Setting is matched later against system images by OSProductName, ignoring case.
             // If no system image has that name, nothing changes.
             SetAction(new ConfigAction(ActionType.ImageChange, "IEModule", use81 ? "Windows 8.1" : "Windows 7"));
         }

         /// <summary>
         /// Queues one RuleOnOff action per public field of moduleType, using the field's value as
         /// the rule identifier. Fields are read with GetValue(null), which assumes static or const
         /// fields.
         /// </summary>
         private void PerformModuleAction(Type moduleType, Action moduleAction)
         {
             System.Reflection.FieldInfo[] fieldToTurnOff = moduleType.GetFields();
             Array.ForEach(fieldToTurnOff, r =>
             {
                 this.SetAction(new ConfigAction(ActionType.RuleOnOff, moduleAction, r.GetValue(null).ToString()));
             });
         }


         /// <summary>
         /// Maps each wizard area to actions in this order: resource conflicts, virtualisation,
         /// XenApp, desktop, server. Within a block, Off entries are usually queued before the On
         /// entries for the chosen options, and the result relies on SetAction replacing the
         /// earlier entry. Any failure is rethrown with a single message for the whole method.
         /// </summary>
         public void Configure()
         {
             try
             {
                 //Reports - Report resource conflicts
                 if (_globalconfig.ReportResourceConflicts)
                 {
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_077"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_054"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_068"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_091"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_099"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_103"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_060"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_064"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_073"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_077_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_054_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_068_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_091_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_099_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_103_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_060_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_064_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_073_NSNP"));

                 }
                 else
                 {
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_077"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_054"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_068"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_091"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_099"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_103"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_060"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_064"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CC_073"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_077_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_054_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_068_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_091_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_099_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_103_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_060_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_064_NSNP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CC_073_NSNP"));
                 }

                 // Computed once and reused by the virtualisation block and by the per-OS loops in
                 // the desktop and server sections.
                 bool streaminguseok = _globalconfig.XenappStreaming5 || _globalconfig.XenappStreaming65 || _globalconfig.XenappStreaming6;
                 bool vmigok = _globalconfig.AppV5 || _globalconfig.AppV46SP1 || _globalconfig.AppV45 || _globalconfig.AppV42;

                 //Virtualisation Migration Action
                 if (_globalconfig.DoingVirtualisationMigration)
                 {
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCMDLINE_001"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCMDLINE_002"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCMDLINE_003"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCMDLINE_004"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCMDLINE_005"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCMDLINE_WIN2008R2"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFILE_001"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFILE_002"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFILE_003"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFILE_004"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFILE_005"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFILE_006"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFILE_007"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFILE_008"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFILE_009"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFILE_WIN2008R2"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCOM_001"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCOM_002"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCOM_003"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCOM_004"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCOM_005"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASCOM_WIN2008R2"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASIMPORT_XP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASIMPORT_VISTA"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASIMPORT_WIN7"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASIMPORT_2003"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASIMPORT_2008"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASIMPORT_2008R2"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFTA_XP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFTA_VISTA"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFTA_WIN7"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFTA_2003"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFTA_2008"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CASFTA_2008R2"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCMDLINE_001"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCMDLINE_002"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCMDLINE_003"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCMDLINE_004"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCMDLINE_005"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCMDLINE_WIN2008R2"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCMDLINE_WIN2012"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCMDLINE_WIN8"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_001"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_002"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_003"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_004"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_005"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_006"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_007"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_008"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_009"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_WIN8"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_WIN2008R2"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFILE_WIN2012"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCOM_001"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCOM_002"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCOM_003"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCOM_004"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCOM_005"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCOM_WIN8"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCOM_WIN2008R2"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VCOM_WIN2012"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VIMPORT_XP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VIMPORT_VISTA"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VIMPORT_WIN7"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VIMPORT_WIN8"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VIMPORT_2003"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VIMPORT_2008"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VIMPORT_2008R2"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VIMPORT_2012"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFTA_XP"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFTA_VISTA"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFTA_WIN7"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFTA_WIN8"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFTA_2003"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFTA_2008"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFTA_2008R2"));
                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VFTA_2012"));

                     if (vmigok)
                     {
                         SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "VirtualisationRuleModule"));
                         // The blocks below run in this order, and RAGChange entries share a key
                         // per rule, so the last applicable block sets each RAG. Example: AppV5
                         // together with AppV42 ends with all four VMSOFFICE rules Red.
                         if (_globalconfig.AppV5)
                         {
                             //AppV 5.0
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VSIZE_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "V64_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "V64_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "VPRTCLHANDLERS_001"));
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_001", _ragToStr[NewAlgorithmPage3.RAG.Amber]));
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_002", _ragToStr[NewAlgorithmPage3.RAG.Amber]));
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_003", _ragToStr[NewAlgorithmPage3.RAG.Amber]));
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_004", _ragToStr[NewAlgorithmPage3.RAG.Amber]));
                             // This repeats the On queued just above; SetAction overwrites the
                             // existing entry, so no second entry appears.
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "VirtualisationRuleModule"));
                         }
                         if (_globalconfig.AppV46SP1)
                         {
                             //AppV 4.6 SP1
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_001", _ragToStr[NewAlgorithmPage3.RAG.Red]));
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_003", _ragToStr[NewAlgorithmPage3.RAG.Red]));
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_002", _ragToStr[NewAlgorithmPage3.RAG.Amber]));
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_004", _ragToStr[NewAlgorithmPage3.RAG.Amber]));
                         }
                         if (_globalconfig.AppV45 || _globalconfig.AppV42)
                         {
                             //AppV 4.5 or 4.2
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_001", _ragToStr[NewAlgorithmPage3.RAG.Red]));
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_002", _ragToStr[NewAlgorithmPage3.RAG.Red]));
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_003", _ragToStr[NewAlgorithmPage3.RAG.Red]));
                             SetAction(new ConfigAction(ActionType.RAGChange, "VMSOFFICE_004", _ragToStr[NewAlgorithmPage3.RAG.Red]));
                         }
                     }
                     // Without DoingVirtualisationMigration neither block runs, and both modules
                     // keep the Off queued by TurnOffEverything.
                     if (streaminguseok)
                     {
                         SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "ObrotroAppStreamModule"));
                     }
                 }

                 //Xenapp - Terminal Services Action
                 if (_globalconfig.IsModuleLicensed("XenAppRuleModule"))
                 {
                     SetAction(new ConfigAction(ActionType.ModuleOnOff, _globalconfig.DoingXenappHosted ? Action.On : Action.Off, "XenAppRuleModule"));
                     var ruleCollection = new List<KeyValuePair<string[], bool>>();
                     // Each entry pairs a set of rule identifiers with one bool, and every
                     // identifier in the set gets On or Off from that bool, so a set never ends up
                     // partly on.
                     ruleCollection.Add( new KeyValuePair<string[], bool>(new[] { "TAUDIO_001", "TAUDIO_002", "TWAIN_001" }, _globalconfig.DoingXenappHosted && _globalconfig.XenApp3));
                     // Reads as (server migration and Win2003RuleModule licensed and legacy Server
                     // 2003) or (XenApp hosted and Hostos_Server2003).
                     ruleCollection.Add(new KeyValuePair<string[], bool>(new[] { "TREG_2003_001", "TREG_2003_002", "TFILE_2003_001", "TFILE_2003_002", "TSR_2003_001" }, _globalconfig.DoingServerMigration && _globalconfig.IsModuleLicensed("Win2003RuleModule") && _globalconfig.Server_Legacy_Server2003 || _globalconfig.DoingXenappHosted && _globalconfig.Hostos_Server2003));
                     // True for a server migration with a licensed module and a matching choice:
                     // Win2008RuleModule with legacy 2008 or a 2008 target, Win2008R2Module with
                     // the R2 target, or Win2012Module with the 2012 target. It is also true for
                     // XenApp hosted with a 2008, 2008 R2 or 2012 host OS.
                     ruleCollection.Add(new KeyValuePair<string[], bool>(new[] { "TREG_2008_001", "TREG_2008_002", "TFILE_2008_001", "TFILE_2008_002", "TSR_2008_001" }, _globalconfig.DoingServerMigration && (_globalconfig.IsModuleLicensed("Win2008RuleModule") && (_globalconfig.Server_Legacy_Server2008 || _globalconfig.Server_Target_Server200832bit || _globalconfig.Server_Target_Server200864bit) || _globalconfig.IsModuleLicensed("Win2008R2Module") && _globalconfig.Server_Target_Server2008r2 || _globalconfig.IsModuleLicensed("Win2012Module") && _globalconfig.Server_Target_Server2012) || _globalconfig.DoingXenappHosted && (_globalconfig.Hostos_Server2008 || _globalconfig.Hostos_Server2008R2 || _globalconfig.Hostos_Server2012)));
                     foreach (var pair in ruleCollection)
                     {
                         foreach (var identifier in pair.Key)
                         {
                             this.SetAction(new ConfigAction(ActionType.RuleOnOff, pair.Value ? Action.On : Action.Off, identifier));
                         }
                     }
                 }

                 //Desktop Action
                 {
                     if (_globalconfig.DoingDesktopMigration)
                     {
                         // target7ok and target8ok record whether any Windows 7 or 8 target was
                         // chosen, in either bitness. Each 64-bit target also queues x64BitModule.
                         bool target7ok = false;
                         if (_globalconfig.Desktop_Target_Windows732bit)
                         {
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "Win7Module"));
                             target7ok = true;
                         }
                         bool target8ok = false;
                         if (_globalconfig.Desktop_Target_Windows832bit)
                         {
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "Win8Module"));
                             target8ok = true;
                         }
                         if (_globalconfig.Desktop_Target_Windows764bit)
                         {
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "Win7Module"));
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "x64BitModule"));
                             target7ok = true;
                         }
                         if (_globalconfig.Desktop_Target_Windows864bit)
                         {
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "Win8Module"));
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "x64BitModule"));
                             target8ok = true;
                         }
                         // The obsolescence rules for the three legacy OS families are reset to
                         // Off and then switched On per chosen legacy OS. The PreImageChange
                         // choice prefers XP, then Vista, then 2000, so at most one is queued for
                         // Win7Module.
                         if (target7ok)
                         {
                             //Obsolescence Image rules off
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WIN2000_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WIN2000_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WIN2000_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WIN2000_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WINXP_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WINXP_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WINXP_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WINXP_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WINVISTA_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WINVISTA_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WINVISTA_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS7_WINVISTA_004"));
                             if (_globalconfig.Desktop_Legacy_Windows2000)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WIN2000_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WIN2000_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WIN2000_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WIN2000_004"));
                                 if (!_globalconfig.Desktop_Legacy_Windowsxp && !_globalconfig.Desktop_Legacy_WindowsVista)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win7Module", "Microsoft Windows 2000"));
                                 }
                             }
                             if (_globalconfig.Desktop_Legacy_Windowsxp)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WINXP_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WINXP_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WINXP_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WINXP_004"));
                                 SetAction(new ConfigAction(ActionType.PreImageChange, "Win7Module", "Windows XP"));
                             }
                             if (_globalconfig.Desktop_Legacy_WindowsVista)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WINVISTA_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WINVISTA_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WINVISTA_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS7_WINVISTA_004"));
                                 if (!_globalconfig.Desktop_Legacy_Windowsxp)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win7Module", "Windows Vista"));
                                 }
                             }
                             // Three language cases. Both fully localised: the five HCP rules On
                             // at RAG 5. Only the new one: the three ACL rules On at 10. Only the
                             // previous one: all nine global rules On, four at 10 and five at 5.
                             // Neither: they keep the Off and RAG 0 from TurnOffEverything.
                             if (_globalconfig.DoingLanguageChange)
                             {
                                 //Language Algorithms
                                 if (_globalconfig.Language_Newfullylocalised && _globalconfig.Language_Prevfullylocalised)
                                 {
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_HCP_CA_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_HCP_DRLOC_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_HCP_FILE_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_HCP_INI_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_HCP_PROP_001"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_CA_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_DRLOC_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_FILE_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_INI_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_PROP_001", "5"));
                                 }
                                 if (_globalconfig.Language_Newfullylocalised && !_globalconfig.Language_Prevfullylocalised)
                                 {
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_CACLS"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_ICACLS"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_SETACL"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_CACLS", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_ICACLS", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_SETACL", "10"));
                                 }
                                 if (!_globalconfig.Language_Newfullylocalised && _globalconfig.Language_Prevfullylocalised)
                                 {
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_CACLS"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_ICACLS"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_SETACL"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_LOCK"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_HCP_CA_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_HCP_DRLOC_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_HCP_FILE_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_HCP_INI_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W7_GLOB_HCP_PROP_001"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_CACLS", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_ICACLS", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_SETACL", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_LOCK", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_CA_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_DRLOC_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_FILE_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_INI_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "W7_GLOB_HCP_PROP_001", "5"));
                                 }
                             }
                         }
                         // Same reset-then-enable pattern for the Win8 obsolescence rules, with a
                         // fourth legacy family. Vista and Windows 7 can both queue a
                         // PreImageChange when XP is not chosen; both entries stay because their
                         // Settings differ, and the Windows 7 one is applied last.
                         if (target8ok)
                         {
                             //Obsolescence Image rules off
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WIN2000_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WIN2000_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WIN2000_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WIN2000_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WINXP_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WINXP_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WINXP_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WINXP_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WINVISTA_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WINVISTA_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WINVISTA_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WINVISTA_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WIN7_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WIN7_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WIN7_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_OBS_WIN7_004"));
                             if (_globalconfig.Desktop_Legacy_Windows2000)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WIN2000_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WIN2000_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WIN2000_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WIN2000_004"));
                                 if (!_globalconfig.Desktop_Legacy_Windowsxp && !_globalconfig.Desktop_Legacy_WindowsVista)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win8Module", "Microsoft Windows 2000"));
                                 }
                             }
                             if (_globalconfig.Desktop_Legacy_Windowsxp)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WINXP_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WINXP_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WINXP_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WINXP_004"));
                                 SetAction(new ConfigAction(ActionType.PreImageChange, "Win8Module", "Windows XP"));
                             }
                             if (_globalconfig.Desktop_Legacy_WindowsVista)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WINVISTA_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WINVISTA_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WINVISTA_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WINVISTA_004"));
                                 if (!_globalconfig.Desktop_Legacy_Windowsxp)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win8Module", "Windows Vista"));
                                 }
                             }
                             if (_globalconfig.Desktop_Legacy_Windows7)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WIN7_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WIN7_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WIN7_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_OBS_WIN7_004"));
                                 if (!_globalconfig.Desktop_Legacy_Windowsxp)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win8Module", "Windows 7"));
                                 }
                             }
                             // With both 32- and 64-bit Windows 8 targets, the On is queued after
                             // the Off for the same rule.
                             if (_globalconfig.Desktop_Target_Windows832bit)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "WIN8_DRV_001"));
                             }
                             if (_globalconfig.Desktop_Target_Windows864bit)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_DRV_001"));
                             }
                             if (_globalconfig.DoingLanguageChange)
                             {
                                 //Language Algorithms
                                 if (_globalconfig.Language_Newfullylocalised && _globalconfig.Language_Prevfullylocalised)
                                 {
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_HCP_CA_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_HCP_DRLOC_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_HCP_FILE_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_HCP_INI_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_HCP_PROP_001"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_CA_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_DRLOC_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_FILE_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_INI_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_PROP_001", "5"));
                                 }
                                 if (_globalconfig.Language_Newfullylocalised && !_globalconfig.Language_Prevfullylocalised)
                                 {
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_CACLS"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_ICACLS"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_SETACL"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_CACLS", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_ICACLS", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_SETACL", "10"));
                                 }
                                 if (!_globalconfig.Language_Newfullylocalised && _globalconfig.Language_Prevfullylocalised)
                                 {
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_CACLS"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_ICACLS"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_SETACL"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_LOCK"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_HCP_CA_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_HCP_DRLOC_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_HCP_FILE_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_HCP_INI_001"));
                                     SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "WIN8_GLOB_HCP_PROP_001"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_CACLS", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_ICACLS", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_SETACL", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_LOCK", "10"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_CA_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_DRLOC_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_FILE_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_INI_001", "5"));
                                     SetAction(new ConfigAction(ActionType.RAGChange, "WIN8_GLOB_HCP_PROP_001", "5"));
                                 }
                             }
                         }
                         // Windows 7 targets get both AppV and streaming rules; Windows 8 targets
                         // get AppV rules only.
                         if (_globalconfig.DoingVirtualisationMigration)
                         {
                             if (_globalconfig.Desktop_Target_Windows732bit || _globalconfig.Desktop_Target_Windows764bit)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows7))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                                 if (streaminguseok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetXenStreamRules(OSFamily.Windows7))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                             if (_globalconfig.Desktop_Target_Windows832bit || _globalconfig.Desktop_Target_Windows864bit)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows8))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                         }
                     }
                     else
                     {
                         // Without desktop migration, the legacy Virtos_* flags choose the OS
                         // families whose AppV and streaming rules are switched on.
                         if (_globalconfig.DoingVirtualisationMigration)
                         {
                             if (_globalconfig.Virtos_WinXP)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.WindowsXP))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                                 if (streaminguseok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetXenStreamRules(OSFamily.WindowsXP))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                             if (_globalconfig.Virtos_WinVista)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.WindowsVista))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                                 if (streaminguseok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetXenStreamRules(OSFamily.WindowsVista))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                             if (_globalconfig.Virtos_Win7)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows7))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                                 if (streaminguseok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetXenStreamRules(OSFamily.Windows7))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                             if (_globalconfig.Virtos_Win8)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows8))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                         }
                     }
                 }

                 //Server Action
                 {

                     // Each server target switches on its module, and the 64-bit Server 2008
                     // target also switches on x64BitModule. The OBS8, CORE_001, DEPREC_CORE_001
                     // and PLGNET_001 rules are queued only when a Server 2008 target is chosen;
                     // otherwise no action touches them and they keep their loaded state.
                     if (_globalconfig.DoingServerMigration)
                     {
                         bool target2008ok = false;
                         if (_globalconfig.Server_Target_Server200832bit)
                         {
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "Win2008RuleModule"));
                             target2008ok = true;
                         }
                         if (_globalconfig.Server_Target_Server200864bit)
                         {
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "Win2008RuleModule"));
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "x64BitModule"));
                             target2008ok = true;
                         }
                         if (_globalconfig.Server_Target_Server2012)
                         {
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "Win2012Module"));
                         }
                         if (_globalconfig.Server_Target_Server2008r2)
                         {
                             SetAction(new ConfigAction(ActionType.ModuleOnOff, Action.On, "Win2008R2Module"));
                         }
                         // The PreImageChange choice for Win2008RuleModule: a legacy Server 2003
                         // always queues one, and a legacy Server 2000 queues one only when
                         // neither 2003 nor 2008 is also chosen.
                         if (target2008ok)
                         {
                             //Obsolescence Image rules off
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS8_WIN2000_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS8_WIN2000_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS8_WIN2000_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS8_WIN2000_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS8_WIN2003_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS8_WIN2003_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS8_WIN2003_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "OBS8_WIN2003_004"));
                             if (_globalconfig.Server_Legacy_Server2000)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS8_WIN2000_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS8_WIN2000_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS8_WIN2000_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS8_WIN2000_004"));
                                 if (!_globalconfig.Server_Legacy_Server2003 && !_globalconfig.Server_Legacy_Server2003 && !_globalconfig.Server_Legacy_Server2008)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win2008RuleModule", "Windows 2000 Advanced Server"));
                                 }
                             }
                             if (_globalconfig.Server_Legacy_Server2003)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS8_WIN2003_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS8_WIN2003_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS8_WIN2003_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "OBS8_WIN2003_004"));
                                 SetAction(new ConfigAction(ActionType.PreImageChange, "Win2008RuleModule", "Windows Server 2003"));
                             }

                             // The three core-related rules are queued together On or Off from
                             // Server_ReportServerCore, so they always match each other.
                             if (_globalconfig.Server_ReportServerCore)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "DEPREC_CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "PLGNET_001"));
                             }
                             else
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "DEPREC_CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "PLGNET_001"));
                             } 
                         }
                         // For the R2 target the pre-image preference is 2008, then 2003, then
                         // 2000, so at most one PreImageChange for Win2008R2Module is queued.
                         if (_globalconfig.Server_Target_Server2008r2)
                         {
                             //Obsolescence Image rules off
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2000_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2000_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2000_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2000_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2003_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2003_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2003_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2003_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2008_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2008_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2008_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_OBS_WIN2008_004"));

                             if (_globalconfig.Server_ReportServerCore)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_DEPREC_CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_PLGNET_001"));
                             }
                             else
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_DEPREC_CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_PLGNET_001"));
                             }
                             if (_globalconfig.Server_Legacy_Server2000)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2000_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2000_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2000_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2000_004"));
                                 if (!_globalconfig.Server_Legacy_Server2003 && !_globalconfig.Server_Legacy_Server2003 && !_globalconfig.Server_Legacy_Server2008)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win2008R2Module", "Windows 2000 Advanced Server"));
                                 }
                             }
                             if (_globalconfig.Server_Legacy_Server2003)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2003_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2003_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2003_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2003_004"));
                                 if (!_globalconfig.Server_Legacy_Server2008)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win2008R2Module", "Windows Server 2003"));
                                 }
                             }
                             if (_globalconfig.Server_Legacy_Server2008)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2008_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2008_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2008_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K8R2_OBS_WIN2008_004"));
                                 SetAction(new ConfigAction(ActionType.PreImageChange, "Win2008R2Module", "Windows Server 2008"));
                             }
                         }
                         // For the 2012 target the pre-image preference is 2008 R2, then 2008,
                         // then 2003, then 2000, each one queued only when no later legacy version
                         // is chosen.
                         if (_globalconfig.Server_Target_Server2012)
                         {
                             //Obsolescence Image rules off
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2000_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2000_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2000_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2000_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2003_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2003_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2003_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2003_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2008_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2008_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2008_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2008_004"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2008R2_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2008R2_002"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2008R2_003"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_OBS_WIN2008R2_004"));

                             if (_globalconfig.Server_ReportServerCore)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_DEPREC_CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_PLGNET_001"));
                             }
                             else
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_DEPREC_CORE_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_PLGNET_001"));
                             }
                             if (_globalconfig.Server_Legacy_Server2000)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2000_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2000_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2000_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2000_004"));
                                 if (!_globalconfig.Server_Legacy_Server2003 && !_globalconfig.Server_Legacy_Server2008 && !_globalconfig.Server_Legacy_Server2008R2)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win2012Module", "Windows 2000 Advanced Server"));
                                 }
                             }
                             if (_globalconfig.Server_Legacy_Server2003)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2003_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2003_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2003_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2003_004"));
                                 if (!_globalconfig.Server_Legacy_Server2008 && !_globalconfig.Server_Legacy_Server2008R2)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win2012Module", "Windows Server 2003"));
                                 }
                             }
                             if (_globalconfig.Server_Legacy_Server2008)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2008_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2008_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2008_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2008_004"));
                                 if (!_globalconfig.Server_Legacy_Server2008R2)
                                 {
                                     SetAction(new ConfigAction(ActionType.PreImageChange, "Win2012Module", "Windows Server 2008"));
                                 }
                             }
                             if (_globalconfig.Server_Legacy_Server2008R2)
                             {
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2008R2_001"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2008R2_002"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2008R2_003"));
                                 SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, "W2K12_OBS_WIN2008R2_004"));
                                 SetAction(new ConfigAction(ActionType.PreImageChange, "Win2012Module", "Windows Server 2008 R2"));
                             }
                         }
                         // When the 2012 or R2 target is not chosen, its core rules are forced Off
                         // whatever Server_ReportServerCore says. The R2 and 2012 blocks above
                         // only queue On for these rules when their own target is chosen.
                         if (_globalconfig.Server_Target_Server2012 == false)
                         {
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_CORE_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_DEPREC_CORE_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K12_PLGNET_001"));
                         }
                         if (_globalconfig.Server_Target_Server2008r2 == false)
                         {
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_CORE_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_DEPREC_CORE_001"));
                             SetAction(new ConfigAction(ActionType.RuleOnOff, Action.Off, "W2K8R2_PLGNET_001"));
                         }
                         // The AppV and streaming rules per server target. Server 2012 gets AppV
                         // rules only.
                         if (_globalconfig.DoingVirtualisationMigration)
                         {
                             if (_globalconfig.Server_Target_Server200832bit || _globalconfig.Server_Target_Server200864bit)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows2008))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                                 if (streaminguseok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetXenStreamRules(OSFamily.Windows2008))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                             if (_globalconfig.Server_Target_Server2008r2)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows2008R2))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                                 if (streaminguseok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetXenStreamRules(OSFamily.Windows2008R2))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                             if (_globalconfig.Server_Target_Server2012)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows2012))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                         }
                     }
                     else
                     {
                         // Without server migration, the legacy Virtos_Server* flags choose the OS
                         // families for the AppV and streaming rules, as on the desktop side.
                         if (_globalconfig.DoingVirtualisationMigration)
                         {
                             if (_globalconfig.Virtos_Server2003)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows2003))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                                 if (streaminguseok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetXenStreamRules(OSFamily.Windows2003))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                             if (_globalconfig.Virtos_Server2008)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows2008))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                                 if (streaminguseok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetXenStreamRules(OSFamily.Windows2008))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                             if (_globalconfig.Virtos_Server2008R2)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows2008R2))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                                 if (streaminguseok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetXenStreamRules(OSFamily.Windows2008R2))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                             if (_globalconfig.Virtos_Server2012)
                             {
                                 if (vmigok)
                                 {
                                     foreach (String ruleID in BriveTor.ASM.Common.RuleModuleHelper.GetAppVRules(OSFamily.Windows2012))
                                     {
                                         SetAction(new ConfigAction(ActionType.RuleOnOff, Action.On, ruleID));
                                     }
                                 }
                             }
                         }
                     }
                 }
             }
             catch (Exception e)
             {
                 throw new Exception("Unable to configure selected algorithms and reports because of the following exception: " + e.Message);
             }
         }

         /// <summary>
         /// For each group, onCount and offCount count the queued On and Off rules whose
         /// GroupIdentifier matches, ignoring case, and initialOffCount is the group's rules with
         /// neither. A group is switched On when any rule is On, and Off only when every rule has a
         /// queued Off. Example: 2 On and 3 Off gives On; 5 Off gives Off; 3 Off with 2 untouched
         /// gives no group action. The resulting RuleGroupOnOff entries join the queue before
         /// DoConfiguration applies it.
         /// </summary>
         public void ConfigureRuleGroups()
         {
             try
             {
                 int modId;

                 var turnOn = _actionstoperform.Where(a => a.Type == ActionType.RuleOnOff && a.Action == Action.On).Select(a => GetRule( _rules, a.Value, out modId)).Where(r => !(r == null)).ToList();
                 var turnOff = _actionstoperform.Where(a => a.Type == ActionType.RuleOnOff && a.Action == Action.Off).Select(a => GetRule(_rules, a.Value, out modId)).Where(r => !(r == null)).ToList();
                 foreach (var ruleGroup in _ruleGroups.Values.SelectMany(v => v))
                 {
                     var onCount = turnOn.Count(r => string.Equals(r.GroupIdentifier, ruleGroup.Identifier, StringComparison.InvariantCultureIgnoreCase));
                     var offCount = turnOff.Count(r => string.Equals(r.GroupIdentifier, ruleGroup.Identifier, StringComparison.InvariantCultureIgnoreCase));
                     // _rules[ruleGroup.ModuleId] throws KeyNotFoundException for a group whose
                     // ModuleId has no loaded rules; the catch reports it as a group configuration
                     // failure.
                     var initialOffCount = _rules[ruleGroup.ModuleId].Count(r => r.GroupIdentifier.Equals(ruleGroup.Identifier, StringComparison.OrdinalIgnoreCase)) - onCount - offCount;
                     if (onCount != 0 || offCount != 0)
                     {
                         if (onCount == 0 && offCount > 0 && initialOffCount == 0)
                         {
                             this.SetAction(new ConfigAction(ActionType.RuleGroupOnOff, Action.Off, ruleGroup.Identifier));
                         }
                         if (onCount > 0)
                         {
                             this.SetAction(new ConfigAction(ActionType.RuleGroupOnOff, Action.On, ruleGroup.Identifier));
                         }
                     }
                 }
             }
             catch(Exception ex)
             {
                 throw new Exception("Unable to configure algorithms groups becasue of the following exception: " + ex.Message);
             }
         }


         public bool PreRun()
         {
             // Always allows the run to start; no precondition is checked before DoConfiguration.
             return true;
         }
    }
}
