using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;
using System.Data;



namespace BriveTor.ASM.BusinessLogic.Service
{
    /// <summary>
    /// Service layer for dealing with Extern Data Source
    /// </summary>
    /// 
    public static class ExternDataSource
    {

        #region Extern Data Source

        /// <summary>
        /// Gets the data source
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="data_source_id">data source  to get</param>
        /// <param name="rule_module_id">rule module to get</param>
        /// <returns>The Data source using Code level Object</returns>
        public static List<BriveTor.ASM.BusinessLogic.Objects.ExternDataSource> ReadExternDataSources(string token, int data_source_id, int rule_module_id)
        {
            // A short transaction is used. Conversion happens inside the same using block because
            // ConvertToBOLODataSource needs the transaction for its own reads.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);

                List<BriveTor.ASM.BusinessLogic.ExternDataSource> ls_eds = BusinessLogic.ExternDataSource.Read(sh.Transaction, data_source_id, rule_module_id);
                List<BriveTor.ASM.BusinessLogic.Objects.ExternDataSource> ls_data_source = new List<BriveTor.ASM.BusinessLogic.Objects.ExternDataSource>();
                foreach (BriveTor.ASM.BusinessLogic.ExternDataSource eds in ls_eds)
                    ls_data_source.Add(ConvertToBOLODataSource(sh.Transaction, token, eds));
                return ls_data_source;
            }
        }

        /// <summary>
        /// Gets the  all data sources 
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <returns>The Data Sources using Code level Object</returns>
        public static List<BriveTor.ASM.BusinessLogic.Objects.ExternDataSource> ReadExternDataSources(string token)
        {
            // The list is read and converted inside one short transaction, which is committed only
            // after every source has been converted.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                //Create an empty List for code level data source object
                List<BriveTor.ASM.BusinessLogic.Objects.ExternDataSource> ls_data_source = new List<BriveTor.ASM.BusinessLogic.Objects.ExternDataSource>();
                //read all the data source
                List<BriveTor.ASM.BusinessLogic.ExternDataSource> ls_eds = BusinessLogic.ExternDataSource.ReadAll(sh.Transaction);
                //Convert each data source to code level data source object in loop
                foreach (BriveTor.ASM.BusinessLogic.ExternDataSource eds in ls_eds)
                    ls_data_source.Add(ConvertToBOLODataSource(sh.Transaction, token, eds));
                sh.CommitTran();
                return ls_data_source;
            }
        }

        /// <summary>
        /// To Delete a journal
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="publisher">owner of the data source</param>
        /// <param name="source_id">source_id of the data source</param>
        /// <returns>Returns a boolean representing the success of the method</returns>
        public static bool DeleteJournal(string token, string publisher, int source_id)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
                sh.CommitTran();
            }
            return true;
        }

        /// <summary>
        /// To Update the Product Identifier Mapping Settings.
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="settings">Array of mapping settings needs to be updated</param>
        /// <param name="matched_modules">array of modules matched with the application</param>
        /// <param name="source_id">Id of the data source</param>
        /// <param name="trustlevel">trust name</param>
        /// <param name="ignore_whitespace">ignore whitespace boolean bit setting</param>
        /// <param name="case_insensitive">case insensitive boolean bit setting</param>
        /// <param name="manufacturer">manufacturer boolean bit setting</param>
        /// <param name="version">case version boolean bit setting</param>
        /// <returns>Returns a boolean representing the success of the method</returns>
        public static bool UpdateExternProdSettings(string token, string[] settings, string[] matched_modules, int source_id, 
                                                     string trustlevel,
                                                     bool ignore_whitespace,
                                                     bool case_insensitive,
                                                     bool manufacturer,
                                                     bool version)
        {
            // Always returns true. A failure in the update shows up only as an exception from the
            // call.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                BusinessLogic.ExternDataSource.UpdateProdSetting(sh.Transaction, source_id, matched_modules, trustlevel,
                                                                     ignore_whitespace,
                                                                     case_insensitive,
                                                                     manufacturer,
                                                                     version);
            }
            return true;
        }

        /// <summary>
        /// To Delete Source Mapping
        /// </summary>        
        /// <param name="token">Authentication token</param>
        /// <param name="source_id">Source id needs to be deleted</param>
        /// <returns>Returns a boolean representing the success of the method</returns>
        public static bool DeleteSourceMapping(string token, int source_id)
        {
            // Always returns true. A failure in the delete shows up only as an exception from the
            // call.
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                BusinessLogic.ExternDataSource.DeleteSourceMapping(sh.Transaction, source_id);
            }
            return true;
        }

        /// <summary>
        /// Converts the Data source to Code level Object
        /// </summary>
        /// <param name="tr">Current Transaction</param>
        /// <param name="token">Authentication token</param>
        /// <param name="eds">Data source which need to be converted into Code level object</param>
        /// <returns>Returns the Data source using Code level Object</returns>
        public static BriveTor.ASM.BusinessLogic.Objects.ExternDataSource ConvertToBOLODataSource(BriveTor.ASM.Common.BusinessLogic.Transaction tr, string token, BriveTor.ASM.BusinessLogic.ExternDataSource eds)
        {
            // For each data source this does several reads on the given transaction: the trust,
            // the mapped rule modules and four settings. The caller must keep that transaction
            // open.
            BriveTor.ASM.BusinessLogic.Objects.ExternDataSource objDataSource = new BriveTor.ASM.BusinessLogic.Objects.ExternDataSource();

            data_source_trust dst = new data_source_trust();
            //Get the trust for data source
            dst =BriveTor.ASM.BusinessLogic.ExternDataSource.ReadTrust(tr, (eds as BriveTor.ASM.Common.BusinessLogic.Entity<data_source>).DELEntity.source_trust_id);
            
            //Reading all the Rule Modules mapped to Current Data Source  
            data_source_rule_modules_mapping[] rm_list = BriveTor.ASM.BusinessLogic.ExternDataSource.ReadModules(tr, ((eds as BriveTor.ASM.Common.BusinessLogic.Entity<data_source>)).DELEntity.source_id);

            //Fill the Code Level object Properties
            objDataSource.Source_id = (eds as BriveTor.ASM.Common.BusinessLogic.Entity<data_source>).DELEntity.source_id;
            objDataSource.DSName = (eds as BriveTor.ASM.Common.BusinessLogic.Entity<data_source>).DELEntity.name;
            objDataSource.Publisher = (eds as BriveTor.ASM.Common.BusinessLogic.Entity<data_source>).DELEntity.publisher;
            objDataSource.Source = (eds as BriveTor.ASM.Common.BusinessLogic.Entity<data_source>).DELEntity.source;
            objDataSource.Matched_module = new List<string>();
            objDataSource.Id = (eds as BriveTor.ASM.Common.BusinessLogic.Entity<data_source>).DELEntity.key_id;
            
            // When no trust is found, Trust_id and Trust_level keep their default values.
            if (dst != null)
            {
                objDataSource.Trust_id = dst.source_trust_id;
                objDataSource.Trust_level = dst.name;

            }
            // Enabled is true only when at least one rule module is mapped. A null or empty
            // mapping leaves Matched_module as an empty list and Enabled false.
            if (rm_list != null && rm_list.Length > 0)
            {
                foreach (data_source_rule_modules_mapping rm in rm_list)
                    objDataSource.Matched_module.Add(rm.identifier);
                objDataSource.Enabled = true;
            }
            else
                objDataSource.Enabled = false;

            // Setting keys are matched as plain strings, so they must equal the stored names
            // exactly. CaseInsensitive is filled from the key as written here.
            objDataSource.CaseInsensitive = BriveTor.ASM.BusinessLogic.ExternDataSource.GetBoolSetting(tr, objDataSource.Source_id, "ExternalDataIsCaseSensitive");
            objDataSource.Whitespace = BriveTor.ASM.BusinessLogic.ExternDataSource.GetBoolSetting(tr, objDataSource.Source_id, "ExternalDataIgnoreWhitespace");
            objDataSource.MatchManufacturer = BriveTor.ASM.BusinessLogic.ExternDataSource.GetBoolSetting(tr, objDataSource.Source_id, "ExternalDataMatchManufacturer");
            objDataSource.MatchVersion = BriveTor.ASM.BusinessLogic.ExternDataSource.GetBoolSetting(tr, objDataSource.Source_id, "ExternalDataMatchVersion");

            return objDataSource;
        }

        /// <summary>
        /// To Remove current and mark as resolved to data source from Compatibility Status Table
        /// </summary>        
        /// <param name="token">Authentication token</param>
        /// <param name="compatibility_comment_id">Id of the compatibility comment</param>
        public static void AcceptJournal(string token, int compatibility_comment_id)       
        {           
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))                                   
                BusinessLogic.ExternDataSource.AcceptJournal(sh.Transaction, compatibility_comment_id);            
        }

        /// <summary>
        /// To Read the data from external_data table
        /// </summary>        
        /// <param name="token">Authentication token</param>
        /// <param name="sourceID">Id of the data source</param>
        /// <returns>Returns a dataset holding the external data</returns>
        public static System.Data.DataSet ReadDataData(string token, string sourceID)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                // The dataset is produced before the helper is disposed, because the return value
                // is computed inside the using block.
                return BusinessLogic.ExternDataSource.ReadDataData(sh.Transaction, sourceID);
            }
        }

        /// <summary>
        /// To Check All Data Source
        /// </summary>
        /// <param name="token">Authentication token</param>
        /// <param name="version">Contains true/false for version</param>
        /// <param name="manufacturer">Contains true/false for manufacturer</param>
        /// <param name="app_name">Contains true/false for application name</param>
        /// <param name="Token">Authentication token</param>
        public static void CheckAllDataSource(string token, bool version, bool manufacturer, bool app_name, string Token)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                bool missing_application = false;
                List<BriveTor.ASM.Common.BusinessLogic.StickyApplicationId> lst_ids = new List<BriveTor.ASM.Common.BusinessLogic.StickyApplicationId>();
                List<int> git_st_ids = new List<int>();
                List<BriveTor.ASM.Common.BusinessLogic.TransientApplicationId> lst_idsT = new List<BriveTor.ASM.Common.BusinessLogic.TransientApplicationId>();

                sh.BeginTran(Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);

                asm_sticky_application[] atat = asm_sticky_application.RetrieveAll(sh.Transaction);
                foreach (asm_sticky_application applIdoj in atat)
                {
                    // Only sticky applications that have an application_id are kept. The three
                    // lists are filled together, so index i refers to the same application in each
                    // of them.
                    if (applIdoj.application_id.HasValue)
                    {
                        lst_ids.Add((BriveTor.ASM.Common.BusinessLogic.StickyApplicationId)applIdoj.sticky_application_id);
                        git_st_ids.Add(applIdoj.sticky_application_id);
                        // Add the Application ID Into List later it will pass to check data source
                        lst_idsT.Add((BriveTor.ASM.Common.BusinessLogic.TransientApplicationId)applIdoj.application_id.Value);
                    }
                }

                // The rule module manager is chosen by the identifier of the database
                // configuration behind this transaction.
                BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManager rlm = BriveTor.ASM.Common.Singleton<BusinessLogic.RuleModuleArchitecture.Rules.RuleModuleManagers>.Instance.GetRuleModuleManager(sh.Transaction.DBL_Transaction.DBConfiguration.Identifier);
                List<BusinessLogic.RuleModuleArchitecture.Rules.RuleModule> rml_all = rlm.GetRuleModules();

                User user = new AuthenticatedUser().GetUser(sh.Transaction);
                // Select is lazy, so the RuleModule objects are built only when
                // GetLicensedRuleModules enumerates them. That happens inside the first
                // transaction, before it is committed.
                IEnumerable<RuleModule> allrms = rml_all.Select((BusinessLogic.RuleModuleArchitecture.Rules.RuleModule rm) => { return new RuleModule(sh.Transaction, user, rm.Identifier); });

                List<RuleModule> rms = ReportingRepositoryAdmin.GetLicensedRuleModules(sh.Transaction, allrms);
                // The setup transaction is committed here. After that, each licensed module is
                // processed in its own short transaction.
                sh.CommitTran();
                foreach (RuleModule licensed_module in rms)
                {
                    sh.BeginShortTran();

                    // A licensed module is matched by identifier to a loaded module. When there is
                    // no match, the module is skipped.
                    BusinessLogic.RuleModuleArchitecture.Rules.RuleModule currentmodule = rml_all.FirstOrDefault(rm => rm.Identifier == licensed_module.DELEntity.identifier);
                    if (currentmodule != null)
                    {
                        // Add throws on a duplicate ApplicationId, so each sticky/transient pair
                        // may appear only once.
                        Dictionary<BriveTor.ASM.Common.BusinessLogic.ApplicationId, int> atat_Results = new Dictionary<BriveTor.ASM.Common.BusinessLogic.ApplicationId, int>(0);
                        // Get the List of Result
                        BriveTor.ASM.Common.Tuples.Generic.Pair<List<int>, List<int>> p = ReportExtractor.GetModuleRAGforApps(token, currentmodule.Id, git_st_ids, out missing_application);
                        List<int> Results = p.first;

                        // Results must follow the order of git_st_ids and be no longer than it,
                        // because index i pairs Results[i] with lst_idsT[i] and lst_ids[i].
                        for (int i = 0; i < Results.Count; i++)
                        {
                            atat_Results.Add(new BriveTor.ASM.Common.BusinessLogic.ApplicationId(lst_idsT[i], lst_ids[i]), Results[i]);
                        }
                        // The check for each module runs and commits within that module's own
                        // transaction.
                        BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ExternalDataSource.CheckExtDataSource(sh.Transaction, currentmodule.Identifier, atat_Results);

                        sh.CommitTran();
                    }
                }
            }
        }
        #endregion Extern Data Source
    }
}
