namespace BriveTor.ASM.Solutions.Xen.Client.Common {
    using System;
    
    
    /// <summary>
    ///   Клас със силен тип за локализиране на низове и др.
    /// </summary>
    // Този клас бе генериран автоматично посредством StronglyTypedResourceBuilder
    // клас чрез редакционна програма като ResGen или Visual Studio.
    // За да добавите или премахнете член, редактирайте вашия .ResX файл и след това изпълнете отново ResGen
    // с опцията /str или изградете вашия VS проект.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Връща кеширания екземпляр за ResourceManager, който се използва от този клас.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BriveTor.ASM.Solutions.Xen.Client.Common.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Замества текущия преобразувател за текущата нишка за всички извиквания на ресурсите
        ///   с помощта на този силен типизиран клас.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Add Platform.
        /// </summary>
        public static string AddPlatform {
            get {
                return ResourceManager.GetString("AddPlatform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Advanced.
        /// </summary>
        public static string Advanced {
            get {
                return ResourceManager.GetString("Advanced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Applications.
        /// </summary>
        public static string Applications {
            get {
                return ResourceManager.GetString("Applications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Applying Report Changes.
        /// </summary>
        public static string ApplyingReportChanges {
            get {
                return ResourceManager.GetString("ApplyingReportChanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на AppVModuleIsNotLicensed.
        /// </summary>
        public static string AppVModuleIsNotLicensed {
            get {
                return ResourceManager.GetString("AppVModuleIsNotLicensed", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Are you sure that you want to delete platform?.
        /// </summary>
        public static string AskDeletePlatform {
            get {
                return ResourceManager.GetString("AskDeletePlatform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Configuration Complete.
        /// </summary>
        public static string ConfigurationComplete {
            get {
                return ResourceManager.GetString("ConfigurationComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Configuration Failed.
        /// </summary>
        public static string ConfigurationFailed {
            get {
                return ResourceManager.GetString("ConfigurationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Configure Solution.
        /// </summary>
        public static string ConfigureSolution {
            get {
                return ResourceManager.GetString("ConfigureSolution", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Configuring Solution.
        /// </summary>
        public static string ConfigureXSolution {
            get {
                return ResourceManager.GetString("ConfigureXSolution", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Create Solution.
        /// </summary>
        public static string CreateSolution {
            get {
                return ResourceManager.GetString("CreateSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Creating group....
        /// </summary>
        public static string CreatingGroup {
            get {
                return ResourceManager.GetString("CreatingGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Creating platform....
        /// </summary>
        public static string CreatingPlatform {
            get {
                return ResourceManager.GetString("CreatingPlatform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Creation is finished.
        /// </summary>
        public static string CreationFinished {
            get {
                return ResourceManager.GetString("CreationFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Delete Solution.
        /// </summary>
        public static string DeleteSolution {
            get {
                return ResourceManager.GetString("DeleteSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Deleting Platforms.
        /// </summary>
        public static string DeletingPlatforms {
            get {
                return ResourceManager.GetString("DeletingPlatforms", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Xen Desktop Migration Model.
        /// </summary>
        public static string DesktopMigration {
            get {
                return ResourceManager.GetString("DesktopMigration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Edit platform name.
        /// </summary>
        public static string EditPlatformNamepage_SubTitle {
            get {
                return ResourceManager.GetString("EditPlatformNamepage_SubTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Edit Platform Name.
        /// </summary>
        public static string EditPlatformNamepage_Title {
            get {
                return ResourceManager.GetString("EditPlatformNamepage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Edit Solution.
        /// </summary>
        public static string EditSolution {
            get {
                return ResourceManager.GetString("EditSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Validate the solution name you&apos;ve specified exceeds 512 characters in length. You must provide a shorter name..
        /// </summary>
        public static string EditSolutionNamePage_Validate_Validate_the_solution_name_you_ve_specified_exceeds_512_characters_in_length__You_must_provide_a_shorter_name_ {
            get {
                return ResourceManager.GetString("EditSolutionNamePage_Validate_Validate_the_solution_name_you_ve_specified_exceeds_5" +
                        "12_characters_in_length__You_must_provide_a_shorter_name_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на {0} has an empty description. Please provide some non-empty value before you continue..
        /// </summary>
        public static string EmptyPlatformDescription {
            get {
                return ResourceManager.GetString("EmptyPlatformDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на {0} has an empty name. Please provide some non-empty value before you continue..
        /// </summary>
        public static string EmptyPlatformName {
            get {
                return ResourceManager.GetString("EmptyPlatformName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на has an empty description. Please provide some non-empty value before you continue..
        /// </summary>
        public static string EmptySolutionDescription {
            get {
                return ResourceManager.GetString("EmptySolutionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на has an empty name. Please provide some non-empty value before you continue..
        /// </summary>
        public static string EmptySolutionName {
            get {
                return ResourceManager.GetString("EmptySolutionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Enabling Required Rules.
        /// </summary>
        public static string EnablingRequiredRules {
            get {
                return ResourceManager.GetString("EnablingRequiredRules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Error.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Error creating.
        /// </summary>
        public static string ErrorCreating {
            get {
                return ResourceManager.GetString("ErrorCreating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на An error occurred while loading Upgrade AppStates from Impact Data. Please make sure that all prerequisites for impact are achieved..
        /// </summary>
        public static string ErrorLoadAppStates {
            get {
                return ResourceManager.GetString("ErrorLoadAppStates", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Error) Refresh report from database failed!.
        /// </summary>
        public static string ErrorRefresh {
            get {
                return ResourceManager.GetString("ErrorRefresh", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Finish.
        /// </summary>
        public static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Information.
        /// </summary>
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на The source platform {0} doesn&apos;t support the deskotp hosted model. Please use another one..
        /// </summary>
        public static string InvalidPostOsName {
            get {
                return ResourceManager.GetString("InvalidPostOsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на The target platform {0} doesn&apos;t support the deskotp hosted model. Please use another one..
        /// </summary>
        public static string InvalidPreOsName {
            get {
                return ResourceManager.GetString("InvalidPreOsName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Invalid type..
        /// </summary>
        public static string InvalidType {
            get {
                return ResourceManager.GetString("InvalidType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Learn More.
        /// </summary>
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на doesn&apos;t exist. Please configure module first..
        /// </summary>
        public static string ModuleDoesntExists {
            get {
                return ResourceManager.GetString("ModuleDoesntExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Name already exists. Please choose other one..
        /// </summary>
        public static string NameExists {
            get {
                return ResourceManager.GetString("NameExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Please give Source Platform a name..
        /// </summary>
        public static string NameSourcePlatform {
            get {
                return ResourceManager.GetString("NameSourcePlatform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Please give Target Platform a name..
        /// </summary>
        public static string NameTargetPlatform {
            get {
                return ResourceManager.GetString("NameTargetPlatform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на NoPlatform.
        /// </summary>
        public static string NoPlatform {
            get {
                return ResourceManager.GetString("NoPlatform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на OS Version.
        /// </summary>
        public static string OSVersion {
            get {
                return ResourceManager.GetString("OSVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на OS Version Selection.
        /// </summary>
        public static string OSVersionSelection {
            get {
                return ResourceManager.GetString("OSVersionSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Platform.
        /// </summary>
        public static string Platform {
            get {
                return ResourceManager.GetString("Platform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Platform delete failed.
        /// </summary>
        public static string PlatformDeleteFailed {
            get {
                return ResourceManager.GetString("PlatformDeleteFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Requested platform not found..
        /// </summary>
        public static string PlatformNotFound {
            get {
                return ResourceManager.GetString("PlatformNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Please, add present platforms..
        /// </summary>
        public static string PleaseAddCurrentPlatforms {
            get {
                return ResourceManager.GetString("PleaseAddCurrentPlatforms", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Please select Applications for Xen Desktop upgrade..
        /// </summary>
        public static string PleaseSelectApplications {
            get {
                return ResourceManager.GetString("PleaseSelectApplications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Please select Xen Version..
        /// </summary>
        public static string PleaseSelectXenVersion {
            get {
                return ResourceManager.GetString("PleaseSelectXenVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Progress.
        /// </summary>
        public static string Progress {
            get {
                return ResourceManager.GetString("Progress", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Refreshing report...
        /// </summary>
        public static string RefreshingRepository {
            get {
                return ResourceManager.GetString("RefreshingRepository", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на A restart will be required..
        /// </summary>
        public static string RestartRequired {
            get {
                return ResourceManager.GetString("RestartRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Select Applications.
        /// </summary>
        public static string SelectApplications {
            get {
                return ResourceManager.GetString("SelectApplications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Select Xen Version.
        /// </summary>
        public static string SelectXenVersion {
            get {
                return ResourceManager.GetString("SelectXenVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Setting Correct Images.
        /// </summary>
        public static string SettingCorrectImages {
            get {
                return ResourceManager.GetString("SettingCorrectImages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Simple.
        /// </summary>
        public static string Simple {
            get {
                return ResourceManager.GetString("Simple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Solution.
        /// </summary>
        public static string Solution {
            get {
                return ResourceManager.GetString("Solution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Solution name already exists. Please choose other one..
        /// </summary>
        public static string SolutionExists {
            get {
                return ResourceManager.GetString("SolutionExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Solution Name.
        /// </summary>
        public static string SolutionNameDescription {
            get {
                return ResourceManager.GetString("SolutionNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Solution Platforms.
        /// </summary>
        public static string SolutionPlatforms {
            get {
                return ResourceManager.GetString("SolutionPlatforms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Solution Platforms.
        /// </summary>
        public static string SolutionPlatformsDescription {
            get {
                return ResourceManager.GetString("SolutionPlatformsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на XenX Solution Wizard.
        /// </summary>
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Updating Platforms.
        /// </summary>
        public static string UpdatingPlatforms {
            get {
                return ResourceManager.GetString("UpdatingPlatforms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Use Desktop Model.
        /// </summary>
        public static string UseDesktopModel {
            get {
                return ResourceManager.GetString("UseDesktopModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Warning.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Win7IsNotLicensed.
        /// </summary>
        public static string Win7IsNotLicensed {
            get {
                return ResourceManager.GetString("Win7IsNotLicensed", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Win8IsNotLicensed.
        /// </summary>
        public static string Win8IsNotLicensed {
            get {
                return ResourceManager.GetString("Win8IsNotLicensed", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на WinXPIsNotLicensed.
        /// </summary>
        public static string WinXPIsNotLicensed {
            get {
                return ResourceManager.GetString("WinXPIsNotLicensed", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на x64ModuleIsNotLicensed.
        /// </summary>
        public static string x64ModuleIsNotLicensed {
            get {
                return ResourceManager.GetString("x64ModuleIsNotLicensed", resourceCulture);
            }
        }

        /// <summary>
        ///   Търси локализиран низ, подобен на Xen Desktop Migration Model.
        /// </summary>
        public static string XenDesktopMigrationModel {
            get {
                return ResourceManager.GetString("XenDesktopMigrationModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Търси локализиран низ, подобен на Xen Version.
        /// </summary>
        public static string XenVersion {
            get {
                return ResourceManager.GetString("XenVersion", resourceCulture);
            }
        }
    }
}
