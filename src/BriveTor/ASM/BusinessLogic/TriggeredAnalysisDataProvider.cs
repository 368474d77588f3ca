/*
 * Finds which applications, rule modules, rule groups, rules and images are affected by
 * customisations, by querying the database function fn_get_affected_by_customisation. Each
 * GetAnalysisDataRowsFor overload sets a single filter id and funnels into GetAnalysedDataRows.
 * That method uploads assessment mappings under a fresh GUID through AxisMappings and runs the
 * function with the GUID and all filters as parameters. It then turns each result row into a
 * TriggeredAnalysisDataRow. List overloads query once per item and concatenate the results,
 * keeping duplicates. The static helpers reduce rows to distinct application, image or rule module
 * objects loaded in a supplied transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Licensing.Client;

using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Licensing.Server;
using BriveTor.ASM.DataLayer.EntityLayer;



namespace BriveTor.ASM.BusinessLogic
{

    public class TriggeredAnalysisDataProvider
    {
        /// <summary>
        /// Every query and adapter command runs inside this transaction, which the caller supplies
        /// and keeps.
        /// </summary>
        readonly Transaction _tran;

        public TriggeredAnalysisDataProvider(  Transaction tran)
        {
            _tran = tran;
        }

        public List<TriggeredAnalysisDataRow> GetAnalysisDataRowsFor(RuleModule module)
        {
            // The module's rule_module_id goes in as the report filter; every other filter is
            // null.
            return this.GetAnalysedDataRows(new int?(),  // preImageID,
                new int?(),  //image_id
                new int?(module.DELEntity.rule_module_id), //reportID
                new int?(), //userID,
                new int?(), //ruleID,
                new int?(), //applicationID
                new int?() //rule group ID
                );
        }


        public List<TriggeredAnalysisDataRow> GetAnalysisDataRowsFor(Application app)
        {
            return this.GetAnalysedDataRows(new int?(),  // preImageID,
               new int?(),  //image_id
               new int?(), //reportID
               new int?(), //userID,
               new int?(), //ruleID,
               new int?(app.DELEntity.application_id), //applicationID
               new int?() //rule group ID
               );
        }

        /// <summary>
        /// Callers in this class leave preImageID, imageID and userID null and set one of the other
        /// filters. Null values reach the database as DBNull through AddParameter.
        /// </summary>
        private List<TriggeredAnalysisDataRow> GetAnalysedDataRows(int? preImageID, 
            int? imageID,
            int? reportID, 
            int? userID,
            int? ruleID, 
            int? applicationID,
            int? rule_group)
        {
            List<TriggeredAnalysisDataRow> list = new List<TriggeredAnalysisDataRow>();
            DataTable resultData = new DataTable("triggeredResultsFor");
            // The fill happens inside the using block, so the mappings uploaded here still exist
            // while the function reads them; disposal follows only after the fill.
            using (var axisMappings = new AxisMappings(_tran)) // use this class to create and delete mappings
            {
                axisMappings.UploadAssessmentMappings(Guid.NewGuid().ToString());
               
                System.Data.Common.DbDataAdapter sqlDataAdapter = _tran.DBL_Transaction.ProviderFactory.CreateDataAdapter();
                sqlDataAdapter.SelectCommand = _tran.CreateCommand();
                // The GUID sent to the function is read from axisMappings after the upload, so the
                // query matches whatever key the mappings were stored under.
                string guid = axisMappings.Guid;
                string sqlStatement = "SELECT * FROM fn_get_affected_by_customisation( @preImageID, @imageID, @reportID, @userID, @ruleID, @applicationID ,@ruleGroupID, @guid )";
                    sqlDataAdapter.SelectCommand.CommandText = sqlStatement;
                    AddParameter(sqlDataAdapter.SelectCommand, "@preImageID", DbType.Int32, preImageID);
                    AddParameter(sqlDataAdapter.SelectCommand, "@imageID", DbType.Int32, imageID);
                    AddParameter(sqlDataAdapter.SelectCommand, "@reportID", DbType.Int32, reportID);
                    AddParameter(sqlDataAdapter.SelectCommand, "@userID", DbType.Int32, userID);
                    AddParameter(sqlDataAdapter.SelectCommand, "@ruleID", DbType.Int32, ruleID);
                    AddParameter(sqlDataAdapter.SelectCommand, "@applicationID", DbType.Int32, applicationID);
                    AddParameter(sqlDataAdapter.SelectCommand, "@ruleGroupID", DbType.Int32, rule_group);
                    AddParameter(sqlDataAdapter.SelectCommand, "@guid", DbType.String, guid);
                    // Uses the configured long-running timeout in place of the command default,
                    // since the function may scan much data.
                    sqlDataAdapter.SelectCommand.CommandTimeout = _tran.DBL_Transaction.DBConfiguration.SQLLongRunningTimeout;
                    sqlDataAdapter.Fill(resultData);
            }
            foreach (DataRow row in resultData.AsEnumerable())
            {
                // These four columns are cast directly, so a DBNull in any of them throws
                // InvalidCastException; the query is expected to always fill them.
                int? reportId = new int?((int)row["rule_module_id"]);
                int? applicationId = new int?((int)row["application_id"]);
                int? ruleGroupID = new int?((int)row["rule_group_id"]);
                int? ruleId = new int?((int)row["rule_id"]);
                int? preImageId = null;
                int? postImageId = null;
                // DBNull.ToString() returns an empty string, so this test turns a NULL image
                // column into a null id.
                if (!row["PreImage"].ToString().Equals(""))
                {
                    preImageId = new int?((int)row["PreImage"]);
                }
                else
                {
                    preImageId = null;
                }
                if (!row["PostImage"].ToString().Equals(""))
                {
                    postImageId = new int?((int)row["PostImage"]);
                }
                else
                {
                    postImageId = null;
                }
                TriggeredAnalysisDataRow row1 = new TriggeredAnalysisDataRow(applicationId, reportId, ruleGroupID, ruleId, preImageId, postImageId);
                list.Add(row1);
            }
            return list;
        }

        /// <summary>
        /// Maps a null value to DBNull.Value because a parameter whose Value is null is not sent as
        /// SQL NULL.
        /// </summary>
        private static void AddParameter(System.Data.Common.DbCommand command, string name, DbType type, object value)
        {
            System.Data.Common.DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = type;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }


        /// <summary>
        /// Resolves each customisation's rule identifier to a rule, then queries by rule_id. Only
        /// the first lookup match is used, and an empty lookup result throws at the index.
        /// </summary>
        internal List<TriggeredAnalysisDataRow> GetAnalysisDataRowsFor(List<Objects.RuleCustomisation> list)
        {
            List<TriggeredAnalysisDataRow> consolidatedList = new List<TriggeredAnalysisDataRow>();
            foreach (Objects.RuleCustomisation customEntity in list)
            {
                    
                    asm_rule ruleEntity = new asm_rule();
                    ruleEntity.identifier = customEntity.RuleIdentifier;
                    asm_rule[] ruleEntities = ruleEntity.Lookup(_tran);

                    List<TriggeredAnalysisDataRow> thisList = new List<TriggeredAnalysisDataRow>();
                    // Each customisation triggers its own mapping upload and query, so rules
                    // shared by several customisations produce repeated rows.
                    thisList = this.GetAnalysedDataRows(new int?(),  // preImageID,
                       new int?(),  //image_id
                       new int?(), //reportID
                       new int?(), //userID,
                       new int?(ruleEntities[0].rule_id), //ruleID,
                       new int?(), //applicationID,
                        new int?() //rule group ID
                       );
                       consolidatedList.AddRange(thisList);
            }
            return consolidatedList;
        }

        /// <summary>
        /// Runs one query per rule group, filtering by its Id; an empty list returns an empty list
        /// without touching the database.
        /// </summary>
        internal List<TriggeredAnalysisDataRow> GetAnalysisDataRowsFor(List<Objects.RuleGroup> rule_groups)
        {
            List<TriggeredAnalysisDataRow> consolidatedList = new List<TriggeredAnalysisDataRow>();
            foreach (Objects.RuleGroup ruleGroup in rule_groups)
            {

                List<TriggeredAnalysisDataRow> thisList = new List<TriggeredAnalysisDataRow>();
                thisList = this.GetAnalysedDataRows(new int?(),  // preImageID,
                   new int?(),  //image_id
                   new int?(), //reportID
                   new int?(), //userID,
                   new int?(), //ruleID,
                   new int?(), //applicationID,
                    new int?(ruleGroup.Id) //rule group ID
                   );
                consolidatedList.AddRange(thisList);
            }
            return consolidatedList;
        }

        /// <summary>
        /// Runs one query per application, filtered by application_id, and concatenates the rows in
        /// list order.
        /// </summary>
        internal List<TriggeredAnalysisDataRow> GetAnalysisDataRowsFor(List<Application> listOfApplications)
        {
            List<TriggeredAnalysisDataRow> consolidatedList = new List<TriggeredAnalysisDataRow>();
            foreach (Application app in listOfApplications)
            {

                List<TriggeredAnalysisDataRow> thisList = new List<TriggeredAnalysisDataRow>();
                thisList = this.GetAnalysedDataRows(new int?(),  // preImageID,
                   new int?(),  //image_id
                   new int?(), //reportID
                   new int?(), //userID,
                   new int?(), //ruleID,
                   new int?(app.DELEntity.application_id), //applicationID,
                    new int?() //rule group ID
                   );
                consolidatedList.AddRange(thisList);

            }
            return consolidatedList;
        }


        /// <summary>
        /// Filters by each GUI rule's Id directly, unlike the customisation overload, which first
        /// looks the rule up by identifier.
        /// </summary>
        internal List<TriggeredAnalysisDataRow> GetAnalysisDataRowsFor(List<Objects.Rule> gui_rules)
        {
            List<TriggeredAnalysisDataRow> consolidatedList = new List<TriggeredAnalysisDataRow>();
            foreach (Objects.Rule gui_rule in gui_rules)
            {

                List<TriggeredAnalysisDataRow> thisList = new List<TriggeredAnalysisDataRow>();
                thisList = this.GetAnalysedDataRows(new int?(),  // preImageID,
                   new int?(),  //image_id
                   new int?(), //reportID
                   new int?(), //userID,
                   new int?(gui_rule.Id), //ruleID,
                   new int?(), //applicationID,
                   new int?() //rule group ID
                   );
                consolidatedList.AddRange(thisList);

            }
            return consolidatedList;
        }

        /// <summary>
        /// Here the report filter is the module's key_id, whereas the single-module overload passes
        /// rule_module_id.
        /// </summary>
        internal List<TriggeredAnalysisDataRow> GetAnalysisDataRowsFor(List<RuleModule> listofRuleModules)
        {
            List<TriggeredAnalysisDataRow> consolidatedList = new List<TriggeredAnalysisDataRow>();
            foreach (RuleModule ruleModule in listofRuleModules)
            {
                List<TriggeredAnalysisDataRow> thisList = new List<TriggeredAnalysisDataRow>();
                thisList = this.GetAnalysedDataRows(new int?(),  // preImageID,
                   new int?(),  //image_id
                   new int?(ruleModule.DELEntity.key_id), //reportID
                   new int?(), //userID,
                   new int?(), //ruleID,
                   new int?(), //applicationID,
                   new int?() //rule group ID
                   );
                consolidatedList.AddRange(thisList);
            }
            return consolidatedList;
        }



        /// <summary>
        /// Adds one entry per row that has an application id, so an application appearing in three
        /// rows is listed three times.
        /// </summary>
        public static List<int> GetApplicationIDsAffected(List<TriggeredAnalysisDataRow> affectedRepositoryData)
        {
            List<int> listOfAppIDs = new List<int>();
            foreach (TriggeredAnalysisDataRow row in affectedRepositoryData)
            {
               if (row.ApplicationID != null)
                {
                    listOfAppIDs.Add((int)row.ApplicationID);
                }
            }
            return listOfAppIDs;
        }

        /// <summary>
        /// Unlike GetApplicationIDsAffected, this drops duplicate ids before loading, keeping the
        /// first-seen order, so each application is retrieved once in the given transaction.
        /// </summary>
        public static List<Application> GetApplicationsAffected(List<TriggeredAnalysisDataRow> affectedRepositoryData, Transaction tr)
        {
            // get list of app IDs                                
            List<Application> listOfApplications = new List<Application>();
            List<int> listOfAppIDs = new List<int>();
            foreach (TriggeredAnalysisDataRow row in affectedRepositoryData)
            {
                if (row.ApplicationID != null)
                {
                    if (!listOfAppIDs.Contains((int)row.ApplicationID))
                    {
                        listOfAppIDs.Add((int)row.ApplicationID);
                    }
                }
            }
            foreach (int appID in listOfAppIDs)
            {
                asm_application app = new asm_application { application_id = appID };
                app.Retrieve(tr);
                Application appAffected = new Application(tr, app);
                listOfApplications.Add(appAffected);
            }
            return listOfApplications;
        }

        /// <summary>
        /// Collects both post- and pre-image ids of every row, then removes duplicates, so an image
        /// used on both sides is fetched once through Platform.GetImage.
        /// </summary>
        public static List<OSImageItem> GetImagesFromAffectedRepositoryData(List<TriggeredAnalysisDataRow> affectedRepositoryData, Transaction tr)
        {
            List<int> listOfImageIDs = new List<int>();
            foreach (TriggeredAnalysisDataRow row in affectedRepositoryData)
            {
                if (row.PostImageID != null)
                {
                    listOfImageIDs.Add((int)row.PostImageID);
                }
                if (row.PreImageID != null)
                {
                    listOfImageIDs.Add((int)row.PreImageID);
                }
            }
            listOfImageIDs = listOfImageIDs.Distinct().ToList();

            // now retrieve images from ids
             List<OSImageItem> listOfImageEntities = new List<OSImageItem>();
            foreach (int imageID in listOfImageIDs)
            {
                OSImageItem img = Platform.GetImage(imageID, tr);
                listOfImageEntities.Add(img);
            }
            return listOfImageEntities;
        }

        /// <summary>
        /// Each row's ReportID is treated as a rule module id. Duplicates are removed, and each
        /// module is built with the given user and transaction.
        /// </summary>
        public static List<RuleModule> GetRuleModulesFromAffectedRepositoryData(List<TriggeredAnalysisDataRow> affectedRepositoryData, Transaction tr, User user)
        {
            List<int> listOfRuleModuleIDs = new List<int>();
            foreach (TriggeredAnalysisDataRow row in affectedRepositoryData)
            {
                if (row.ReportID != null)
                {
                    listOfRuleModuleIDs.Add((int)row.ReportID);
                }
            }
            listOfRuleModuleIDs = listOfRuleModuleIDs.Distinct().ToList();

            // now retrieve rule modules from ids
            List<RuleModule> listOfRuleModules = new List<RuleModule>();
            foreach (int ruleModuleID in listOfRuleModuleIDs)
            {
                RuleModule module = new RuleModule(tr, user, ruleModuleID);
                listOfRuleModules.Add(module);
            }
            return listOfRuleModules;
        }

    }
}
