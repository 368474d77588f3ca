using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BriveTor.ASM.DataLayer.StoredProcedure;
using DataAccess = BriveTor.ASM.DataLayer.EntityLayer;
using DataAccessBase = BriveTor.ASM.DataLayer.BaseLayer;
using datalayerbl = BriveTor.ASM.DataLayer.BaseLayer;
using BOs = BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common;
using System.Data.OleDb;
using System.Collections;

	
namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Business logic required to interface with lower layers to get data concerning configration profiles.
    /// 
    /// Each configuration profile specifies the OS and applications that are to be installed and in what order that should be installed
    /// when customising an application.  They are grouped into profiles, for example, with the default profile containing information
    /// detailing the default OS and applications of the configurations.  A different profile could then contain information 
    /// specifying an office XP profile with all the relevent OS's and Applications.
    /// </summary>
    class ImageConfigurationProfile
    {
        #region constructor
		/// <summary>
		/// Constructor: Copies transaction value into internal properties
		/// </summary>
		/// <param name="tr">Transaction being used with the database</param>
		public ImageConfigurationProfile (Common.BusinessLogic.Transaction tr)
		{
			// All database work in this class goes through this shared Transaction. Most steps
			// begin and commit their own short or medium transaction on it, so the reads and
			// writes of one method are not committed together.
			this.tr = tr;
		}
		#endregion
        #region private properties/fields
        Common.BusinessLogic.Transaction tr = null;
        #endregion
        #region public functions
        #region fetching
        /// <summary>
        /// This function returns all image configuration profiles stored in the database.  If there are none, it will create 
        /// defaults and return one
        /// </summary>
        /// <returns></returns>
        public List<BOs.ImageConfigurationProfile> FetchProfiles()
		{
            // The profile list is read and committed before the loop. The loop then loads each
            // profile's module configurations, and that load may write default ones.
            tr.BeginTran(Transaction.TransactionLengthEnum.Short);
            DataTable getAllProfilesTable = prod_image_profile.FetchProfiles(tr);
            tr.CommitTran();

            IEnumerable<DataRow> query = getAllProfilesTable.AsEnumerable();

            List<BOs.ImageConfigurationProfile> profiles = new List<BOs.ImageConfigurationProfile>();
            
            //if number of profiles in database workout, if 0, create new, otherwise get all the ones that exist
            if (getAllProfilesTable.Rows.Count > 0)
            {
                foreach (DataRow row in query)
                {
                    string name = row["name"] as string;
                    string description = row["description"] as string;
                    BOs.ImageConfigurationProfile profile = new BOs.ImageConfigurationProfile(name, description);
                    // Column 0 is taken as the profile id. If it does not hold an int, ProfileId
                    // becomes null and the .Value read in FetchModuleImageConfigurationsForProfile
                    // throws.
                    profile.ProfileId = row[0] as int?;
                    // A profile with no module rows gets a default configuration for every rule
                    // module, written to the database during this fetch.
                    List<BOs.ModuleImageConfiguration> configs = FetchModuleImageConfigurationsForProfile(profile);
                    profile.ModuleImageConfigurations = configs;

                    profiles.Add(profile);
                }

                return profiles;
            }
            else
            {
                //need to check all rule modules and put them in table
                BOs.ImageConfigurationProfile defaultReturned = CreateEmptyImageConfigurationProfile("default", "default image configuration profile");
                // With no profiles stored, a fetch also writes: a "default" profile and a
                // configuration for every rule module are created, and only that profile is
                // returned.
                profiles.Add(defaultReturned);

                return profiles;
            }
        }

        /// <summary>
        /// Returns the configuration associated with the profile/module combination.  If none defined, it returns null
        /// </summary>
        /// <param name="profile">Name of the profile we are interested in</param>
        /// <param name="mod_identifier">Guid identifier of the module we are interested in</param>
        /// <returns></returns>
        public BOs.ModuleImageConfiguration GetModuleImageConfigurationForModule(string profile, string mod_identifier, bool get_images, bool use_loaded_snapshots)
        {
            tr.BeginTran(Transaction.TransactionLengthEnum.Short);
            //get module config data from database
            DataTable moduleConfigTable = prod_image_profile.FetchProfileForUserModule(tr.DBL_Transaction, profile, mod_identifier);
            tr.CommitTran();

            //check it returned a valid answer
            if (moduleConfigTable.Rows.Count > 0)
            {
                BOs.ModuleImageConfiguration modConfig = new BOs.ModuleImageConfiguration();
                
                // ConvertToImage returns null when the id or name column for that prefix is empty,
                // so either image may be null here.
                BOs.OSImageItem post = ConvertToImage(moduleConfigTable.Rows[0], "post");
                BOs.OSImageItem pre = ConvertToImage(moduleConfigTable.Rows[0], "pre");

                modConfig.PreImage = pre;
                modConfig.Image = post;

                string returnedIdentifier = moduleConfigTable.Rows[0]["identifier"].ToString();
                string returnedProduct = moduleConfigTable.Rows[0]["product"].ToString();
                string returnedName = moduleConfigTable.Rows[0]["modulename"].ToString();

                modConfig.Identifier = returnedIdentifier;
                // int.Parse needs these columns non-null. DBNull.ToString() gives an empty string,
                // and parsing that throws FormatException.
                modConfig.ModuleConfigurationID = int.Parse(moduleConfigTable.Rows[0]["module_config_id"].ToString());
                modConfig.RuleModuleID = int.Parse(moduleConfigTable.Rows[0]["rule_module_id"].ToString());
                modConfig.ModuleName = returnedName;

                modConfig.Image = post;
                modConfig.PreImage = pre;

                if (get_images)
                {
                    DataTable analysedCombos = prod_image_profile.FetchAnalysedImageCombosForModule(tr.DBL_Transaction, mod_identifier, use_loaded_snapshots);
                    modConfig.ValidImageConfigurations = new List<BOs.ValidImageCombination>();

                    foreach (DataRow row in analysedCombos.Rows)
                    {
                        BOs.ValidImageCombination combo = new BOs.ValidImageCombination();

                        if (row["pre_image_id"] != DBNull.Value)
                        {
                            BOs.OSImageItem preImage = ConvertToImage(row, "pre");
                            combo.PreImage = preImage;
                        }

                        if (row["post_image_id"] != DBNull.Value)
                        {
                            BOs.OSImageItem postImage = ConvertToImage(row, "post");
                            combo.PostImage = postImage;
                        }

                        // Only combinations with a post image are kept, so a row with just a pre
                        // image is dropped. GetActualAnalysedImagesFromAnalysedData keeps such
                        // combinations instead.
                        if (combo.PostImage != null)
                        {
                            modConfig.ValidImageConfigurations.Add(combo);
                        }
                    }
                }

                return modConfig;
            }

            // Null means the profile has no configuration stored for this module.
            return null;
        }

        /// <summary>
        /// This takes a row of database data and makes an OSImageItem object through union mapping
        /// </summary>
        /// <param name="row">Row of DataTable representing single row in the database</param>
        /// <param name="prefix">If the data has been joined, specify "post" to get image just associated with the analysis type, or "pre" to get the pre image</param>
        /// <returns></returns>
        private BOs.OSImageItem ConvertToImage(DataRow row, string prefix)
        {
            // A missing value reads as an empty string through DBNull.ToString(). The image
            // therefore exists only when both its id and name are filled; otherwise null is
            // returned.
            bool isValid = row[prefix + "_image_id"].ToString() != string.Empty && row[prefix + "_name"].ToString() != string.Empty;
            if (isValid)
            {
                // Once id and name are present, is_system must read "True" or "False", and the
                // build number, OS id and major and minor versions must be integers, or Parse
                // throws.
                bool isSystem = bool.Parse(row[prefix + "_is_system"].ToString());
                BOs.OSImageItem image = new BOs.OSImageItem();
                image.ImageName = row[prefix + "_name"].ToString();
                image.Imageid = int.Parse(row[prefix + "_image_id"].ToString());
                image.Identifier = row[prefix + "_identifier"].ToString();
                image.ImageDescription = row[prefix + "_description"].ToString();
                image.IsSystem = isSystem;
                // The layerset is the only optional numeric column; DBNull maps to null.
                image.LayersetID = row[prefix + "_layerset_id"] != DBNull.Value ? (int?)int.Parse(row[prefix + "_layerset_id"].ToString()) : null;
                image.OSBuildNumber = int.Parse(row[prefix + "_build_number"].ToString());
                image.OSCSDVersion = row[prefix + "_csd_version"].ToString();
                image.OSid = int.Parse(row[prefix + "_os_id"].ToString());
                image.OSMajorVersion = int.Parse(row[prefix + "_major_version"].ToString());
                image.OSMinorVersion = int.Parse(row[prefix + "_minor_version"].ToString());
                image.OSProductName = row[prefix + "_product_name"].ToString();

                return image;
            }
            else
                return null;
        }
        #endregion fetching
        #region creating and deleting
        /// <summary>
        /// Creates a profile in the database while defining the id of the project
        /// </summary>
        /// <param name="profile">Profile being created</param>
        /// <returns></returns>
        private BOs.ImageConfigurationProfile CreateProfileInDatabase(BOs.ImageConfigurationProfile profile)
        {
            // If several rows come back, the last profile_id wins. With no rows, ProfileId is left
            // null, and CreateEmptyImageConfigurationProfile then skips creating module
            // configurations.
            DataTable createNewProfileTable = prod_image_profile.CreateProfileInDatabase(tr, profile.Name, profile.Description);
            int? profileid = null;
            
            if (createNewProfileTable.Rows.Count > 0)
            {
                foreach (DataRow row in createNewProfileTable.Rows)
                {
                    int id = int.Parse(row["profile_id"].ToString());
                    profileid = id;
                }
            }

            profile.ProfileId = profileid;

            return profile;
        }

        /// <summary>
        /// This method creates a default image configuration for each of the modules found.  
        /// It should only be performed once when the profile to which these belong is first being created
        /// </summary>
        /// <returns></returns>
        private List<BOs.ModuleImageConfiguration> CreateDefaultSetOfModuleImageConfigurations(int? profile_id)
        {
            tr.BeginTran(Transaction.TransactionLengthEnum.Medium);
            DataAccess.asm_rule_module[] modules = DataAccess.asm_rule_module.RetrieveAll(tr);
            tr.CommitTran();

            List<BOs.ModuleImageConfiguration> defaultSetOfConfigs = new List<BOs.ModuleImageConfiguration>();

            tr.BeginTran(Transaction.TransactionLengthEnum.Medium);
            List<BOs.OSImageItem> all_images = new List<BOs.OSImageItem>();
            all_images = OSSnapshot.GetAllOSImages(tr, false);
            tr.CommitTran();

            List<BOs.ModuleOSDependancyItem> ImageModuleFamilyList = RuleModule.GetModuleOSFamilies(tr);

            foreach (DataAccess.asm_rule_module module in modules)
            {
                //get default images for this module
                //first of all, create a container for this module image configuration
                byte[] no_layerset = null;

                //munging for test nonsense
                BOs.OSImageItem postimage = null;
                // Both images stay null unless the module has at least one analysed combination
                // below.
                BOs.OSImageItem preimage = null;

                BOs.ModuleImageConfiguration defaultModuleImageConfiguration = new BOs.ModuleImageConfiguration(
                    module.identifier,
                    module.name, 
                    module.product, 
                    no_layerset);

                defaultModuleImageConfiguration.RuleModuleID = module.rule_module_id;

                defaultModuleImageConfiguration.Image = postimage;
                defaultModuleImageConfiguration.PreImage = preimage;

                //get analysed images for this module
                tr.BeginTran(Transaction.TransactionLengthEnum.Medium);
                DataAccess.snap_image.AnalysedOsImage[] moduleAnalyses = DataAccess.snap_image.GetAnalysedOsImages(tr, defaultModuleImageConfiguration.Identifier);
                tr.CommitTran();
                // This always replaces ValidImageConfigurations with a new list, possibly empty,
                // so the Count check below never reads a stale or null list.
                GetActualAnalysedImagesFromAnalysedData(defaultModuleImageConfiguration, moduleAnalyses, all_images);

                if (defaultModuleImageConfiguration.ValidImageConfigurations.Count > 0)
                {
                    // The first analysed combination, in the order returned, becomes the default.
                    // Its PostImage can itself be null when the analysed image id is not in
                    // all_images.
                    defaultModuleImageConfiguration.Image = defaultModuleImageConfiguration.ValidImageConfigurations[0].PostImage;
                    defaultModuleImageConfiguration.PreImage = defaultModuleImageConfiguration.ValidImageConfigurations[0].PreImage;
                }


                //set the OS dependancy properties
                SetModuleImageConfigOSDependancyProperties(tr, ImageModuleFamilyList, ref defaultModuleImageConfiguration);

                defaultSetOfConfigs.Add(defaultModuleImageConfiguration);
            }

            //for each of the found image configs, create in database
            foreach (BOs.ModuleImageConfiguration bodyOfConfig in defaultSetOfConfigs)
            {
                // Rows are written only after every module's configuration has been built. The
                // result of each insert is ignored, so a module whose insert returns no row comes
                // back without a ModuleConfigurationID from the database.
                CreateModuleImageConfigurationInDatabase(bodyOfConfig, profile_id);
            }

            //called from different places...
            return defaultSetOfConfigs;
        }

        /// <summary>
        /// Works out from the OS rules of the module whether it requires a post image and a pre image
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="moduleDependancies"></param>
        /// <param name="imageModuleConfiguration"></param>
        private static void SetModuleImageConfigOSDependancyProperties(BriveTor.ASM.Common.BusinessLogic.Transaction tr, List<BOs.ModuleOSDependancyItem> moduleDependancies, ref BOs.ModuleImageConfiguration imageModuleConfiguration)
        {
            bool doesRequirePostImage = false;
            bool doesRequirePreImage = false;

            BOs.RuleOSDependency[] rules = RuleModule.GetOSRules(tr, (int)imageModuleConfiguration.RuleModuleID);
            // A post image is needed exactly when the module has at least one OS rule, and a pre
            // image when any rule has RequiresPreOS.
            doesRequirePostImage = rules.Length > 0;

            //need to work out if it requires a preimage now
            foreach (var rule in rules)
            {
                if (rule.RequiresPreOS)
                {
                    doesRequirePreImage = true;
                    break;
                }
            }

            imageModuleConfiguration.DoesRequirePreImage = doesRequirePreImage;
            imageModuleConfiguration.DoesRequirePostImage = doesRequirePostImage;
        }
       
        /// <summary>
        /// Working out which images a user can set a module configuration to be.  This only works for default images, analysed/theoretical images cannot be 
        /// found using this function alone
        /// </summary>
        /// <param name="del_module"></param>
        /// <param name="post_image_for_this_module"></param>
        /// <param name="pre_image_for_this_module"></param>
        private void GetAnytheoreticallyCorrectImageConfigurationForModule(DataAccess.asm_rule_module del_module, ref BOs.OSImageItem post_image_for_this_module, ref BOs.OSImageItem pre_image_for_this_module, out List<BOs.OSImageItem > possibleImagesForModule, out List<BOs.OSImageItem> possiblePreImagesForModule)
        {
            possibleImagesForModule = Platform.GetTargetImagesForModule(tr, del_module.rule_module_id);
            possiblePreImagesForModule = new List<BOs.OSImageItem>();

            foreach (BOs.OSImageItem image in possibleImagesForModule)
            {
                possiblePreImagesForModule.AddRange(Platform.GetPreImagesForTargetImage(tr, image.Imageid));
            }
            //remove any dupes
            possibleImagesForModule = possibleImagesForModule.Distinct().ToList();

            // Names are compared upper-cased, so an image whose name contains "default" in any
            // case is preferred; otherwise the first candidate is taken.
            List<BOs.OSImageItem> possiblePostImagesWithDefault = possibleImagesForModule.FindAll(delegate(BOs.OSImageItem image)
            {
                return image.ImageName.ToUpper().Contains("DEFAULT");
            });

            // If a candidate list is empty, the matching ref image keeps whatever the caller
            // passed in.
            if (possiblePostImagesWithDefault.Count > 0)
                post_image_for_this_module = possiblePostImagesWithDefault[0];
            else
            {
                if (possibleImagesForModule.Count > 0)
                    post_image_for_this_module = possibleImagesForModule[0];
            }

            List<BOs.OSImageItem> possiblePreImagesWithDefault = possiblePreImagesForModule.FindAll(delegate(BOs.OSImageItem image)
            {
                return image.ImageName.ToUpper().Contains("DEFAULT");
            });

            if (possiblePreImagesWithDefault.Count > 0)
            {
                pre_image_for_this_module = possiblePreImagesWithDefault[0];
            }
            else
            {
                if (possiblePreImagesForModule.Count > 0)
                    pre_image_for_this_module = possiblePreImagesForModule[0];
            }
        }

        /// <summary>
        /// Given a module configuration, this method adds the configuaration into the image_profile_user_module table
        /// </summary>
        /// <param name="moduleConfig"></param>
        /// <param name="profile_id"></param>
        /// <returns></returns>
        private bool CreateModuleImageConfigurationInDatabase(BOs.ModuleImageConfiguration moduleConfig, int? profile_id)
        {
            //set up null or non null ids for database values
            int? image_id = null;
            int? pre_image_id = null;
            CheckForImageOrNull(moduleConfig, out image_id, out pre_image_id);
            
            //database call below with string types
            string returnedImageId = null;
            string returnedPreImageId = null;
            // Ids go to the procedure as strings, and a missing id becomes the literal text
            // "null". When there is no post image, the pre image is sent as "null" too, so a pre
            // image is never stored on its own.
            convertImageIdsToStrings(image_id, pre_image_id, out returnedImageId, out returnedPreImageId);

            //code to set pre image null if this is a preimage it self.
            if (returnedImageId == "null")
                returnedPreImageId = "null";

            tr.BeginTran(Transaction.TransactionLengthEnum.Short);
            // profile_id must be set; casting a null int? throws InvalidOperationException.
            DataTable moduleQuery = prod_image_profile_user_module.CreateModuleImageConfigurationInDatabase(tr, (int)profile_id, returnedPreImageId, returnedImageId, (int)moduleConfig.RuleModuleID);
            tr.CommitTran();

            if (moduleQuery.Rows.Count > 0)
            {
                // The new row id is stored on the object so a later delete can find it. When no
                // row comes back the id is left unchanged and false is returned.
                moduleConfig.ModuleConfigurationID = int.Parse(moduleQuery.Rows[0]["moduleconfig_id"].ToString());
                 return true;
            }
            return false;
        }
        #endregion create and delete

        /// <summary>
        /// Transforms the pre and post images into a string version that can be used with database
        /// </summary>
        /// <param name="image_id"></param>
        /// <param name="pre_image_id"></param>
        /// <param name="image_id_string"></param>
        /// <param name="pre_image_id_string"></param>
        private static void convertImageIdsToStrings(int? image_id, int? pre_image_id, out string image_id_string, out string pre_image_id_string)
        {
            if (image_id == null)
                image_id_string = "null";
            else
                image_id_string = image_id.ToString();

            if (pre_image_id == null)
                pre_image_id_string = "null";
            else
                pre_image_id_string = pre_image_id.ToString();
        }

        /// <summary>
        /// Makes sure that the ModuleImageConfiguration objects preimage and image reference are set to null if no default found
        /// </summary>
        /// <param name="moduleConfig"></param>
        /// <param name="image_id"></param>
        /// <param name="pre_image_id"></param>
        private static void CheckForImageOrNull(BOs.ModuleImageConfiguration moduleConfig, out int? image_id, out int? pre_image_id)
        {
            if (moduleConfig.Image == null)
                image_id = null;
            else
                image_id = moduleConfig.Image.Imageid;

            if (moduleConfig.PreImage == null)
                pre_image_id = null;
            else
                pre_image_id = moduleConfig.PreImage.Imageid;
        }
        #endregion public functions
        #region private function
        /// <summary>
        /// This method sets up the ModuleImageConfiguration object from a profile_id (new function doesnt take a profile object)
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        private List<BOs.ModuleImageConfiguration> FetchModuleImageConfigurationsForProfile(BOs.ImageConfigurationProfile profile)
        {
            // Needs a non-null ProfileId, because Value on a null int? throws
            // InvalidOperationException.
            DataTable moduleConfigTable = prod_image_profile_user_module.FetchModuleImageConfigurationsForProfile(tr, profile.ProfileId.Value);

            tr.BeginTran(Transaction.TransactionLengthEnum.Medium);
            // The full image list is reloaded on every call and kept in allImages. The lookups
            // below resolve stored ids only against it.
            allImages = OSSnapshot.GetAllOSImages(tr, false);
            tr.CommitTran();
           
            tr.BeginTran(Transaction.TransactionLengthEnum.Medium);
            List<BOs.ModuleOSDependancyItem> ImageModuleFamilyList = RuleModule.GetModuleOSFamilies(tr);
            tr.CommitTran();

            //no rows - need to create a default list of module image configurations
            if (moduleConfigTable.Rows.Count == 0)
            {
                //need to create a default list of module configs
                return CreateDefaultSetOfModuleImageConfigurations(profile.ProfileId);
            }
            else
            {
                IEnumerable<DataRow> query = moduleConfigTable.AsEnumerable();
                
                //else we said "ok, there are profiles in existence, we need to return those profiles.
                List<BOs.ModuleImageConfiguration> configurations = new List<BOs.ModuleImageConfiguration>();
             
                foreach (DataRow row in query)
                {
                    //need to get string ids of post and pre images to build configration
                    int? pre_image_id = null;
                    int? image_id = null;
                    
                    if (!row.IsNull("pre_image_id"))
                        pre_image_id = int.Parse(row["pre_image_id"].ToString());
                   
                    if (!row.IsNull("image_id"))
                        image_id = int.Parse(row["image_id"].ToString());

                    BOs.ModuleImageConfiguration modConfig = new BOs.ModuleImageConfiguration();

                    // When no loaded image has the stored id, Find returns null and the
                    // configuration has no image.
                    BOs.OSImageItem post = allImages.Find(image => image.Imageid == image_id);

                    BOs.OSImageItem pre = allImages.Find(image => image.Imageid == pre_image_id);

                    string returnedIdentifier = row["identifier"] as string;
                    string returnedProduct = row["product"] as string;
                    string returnedName = row["modulename"] as string;

                    modConfig.Identifier = returnedIdentifier;
                    modConfig.ModuleConfigurationID = int.Parse(row["module_config_id"].ToString());
                    modConfig.RuleModuleID = int.Parse(row["rule_module_id"].ToString());
                    modConfig.ModuleName = returnedName;

                    modConfig.Image = post;
                    modConfig.PreImage = pre;

                    //ok, get the analysis information for this module too
                    tr.BeginTran(Transaction.TransactionLengthEnum.Medium);
                    DataAccess.snap_image.AnalysedOsImage[] moduleAnalyses = DataAccess.snap_image.GetAnalysedOsImages(tr, modConfig.Identifier);
                    tr.CommitTran();
                    GetActualAnalysedImagesFromAnalysedData(modConfig, moduleAnalyses, allImages);

                    // This runs after the analysed data is applied, so DoesRequirePreImage ends up
                    // coming from the OS rules and replaces any true set by an analysed pre image.
                    SetModuleImageConfigOSDependancyProperties(tr, ImageModuleFamilyList, ref modConfig);

                    modConfig.Identifier = returnedIdentifier;
                    modConfig.ProductIdentifier = returnedProduct;
                    

                    configurations.Add(modConfig);
                }
                return configurations;
            }
        }

        /// <summary>
        /// This gets the actual snapshot data from the preimage/image combos and the ids that were used
        /// to generate the trill that would occur in the check.  The combos are then used to find out exactly what
        /// pairs of images are required/allowed for this module in a valid configuration
        /// </summary>
        /// <param name="moduleImageConfig"></param>
        /// <param name="analysedImages"></param>
        /// <param name="allImages"></param>
        private void GetActualAnalysedImagesFromAnalysedData(BOs.ModuleImageConfiguration moduleImageConfig, DataAccess.snap_image.AnalysedOsImage[] analysedImages, List<BOs.OSImageItem> allImages)
        {
            List<BOs.ValidImageCombination> valid_analysed_combos = new List<BOs.ValidImageCombination>();

            foreach (DataAccess.snap_image.AnalysedOsImage analysedImage in analysedImages)  
            {
                BOs.ValidImageCombination combo = new BOs.ValidImageCombination();
                BOs.OSImageItem post = allImages.Find(image => image.Imageid== analysedImage.ImageId);
                BOs.OSImageItem pre = allImages.Find(image => image.Imageid == analysedImage.PreImageId);

                if (post != null)
                {
                    combo.PostImage = post;
                }

                if (pre != null)
                {
                    combo.PreImage = pre;
                    moduleImageConfig.DoesRequirePreImage = true;
                }

                // Combinations are kept even when neither image is found in allImages, so an entry
                // may have a null PostImage, a null PreImage or both.
                valid_analysed_combos.Add(combo);
            }
            moduleImageConfig.ValidImageConfigurations = valid_analysed_combos;
        }

        private BOs.ImageConfigurationProfile CreateEmptyImageConfigurationProfile(string profilename, string description)
        {
            BOs.ImageConfigurationProfile profile = new BOs.ImageConfigurationProfile(profilename, description);
            profile.Description = description;

            // Description must not be null, since Equals is called on it. An empty description is
            // replaced by "No description provided".
            if (profile.Description.Equals(string.Empty))
                profile.Description = "No description provided";

            CreateProfileInDatabase(profile);

            // When the insert returned no id, the profile is returned without module
            // configurations.
            if (profile.ProfileId != null)
                profile.ModuleImageConfigurations = CreateDefaultSetOfModuleImageConfigurations(profile.ProfileId);

            return profile;
        }

        /// <summary>
        /// Function submits all changes to the image profile to the database
        /// </summary>
        /// <param name="changedProfile"></param>
        /// <returns></returns>
        public bool UpdateImageConfigurationProfile(BOs.ImageConfigurationProfile changedProfile)
        {
            // Each configuration must already hold a ModuleConfigurationID. Delete has to come
            // first because the insert overwrites that id, so deleting afterwards would remove the
            // new row. The method returns true whatever the inserts return.
            foreach (BOs.ModuleImageConfiguration config in changedProfile.ModuleImageConfigurations)
            {
                //easiest way is to delete module config if exists and put a new one in 
                DeleteModuleImageConfiguration(config);
                CreateModuleImageConfigurationInDatabase(config, changedProfile.ProfileId);
            }
            return true;
        }

        /// <summary>
        /// Deletes the module config by id from the database
        /// </summary>
        /// <param name="moduleConfig"></param>
        private void DeleteModuleImageConfiguration(BOs.ModuleImageConfiguration moduleConfig)
        {
            DataAccess.prod_image_profile_user_module.DeleteModuleImageConfiguration(tr, (int)moduleConfig.ModuleConfigurationID);
        }
        #endregion

        /// <summary>
        /// Holds the images last loaded by FetchModuleImageConfigurationsForProfile, and is null
        /// until then.
        /// </summary>
        public List<BOs.OSImageItem> allImages { get; set; }
	
        internal BOs.ImageConfigurationProfile UpdateProfileWithDefaults(BOs.ImageConfigurationProfile profile)
        {
            // Every existing row is deleted first. Defaults are then built for all rule modules
            // now stored, which need not match the modules the profile had before.
            for (int num = 0; num < profile.ModuleImageConfigurations.Count; num++)
            {
                DeleteModuleImageConfiguration(profile.ModuleImageConfigurations[num]);
            }

            List<BOs.ModuleImageConfiguration> defaultImageConfigs = new List<BOs.ModuleImageConfiguration>();
            defaultImageConfigs = CreateDefaultSetOfModuleImageConfigurations(profile.ProfileId);

            profile.ModuleImageConfigurations = defaultImageConfigs;

            return profile;
        }
    }
}
