/*
 * Keeps a SQL Server reporting repository's table layout in step with the rule modules, rule
 * groups and actions stored in the database, and runs resource scripts that fill or adjust its
 * data. ValidateRepository drives the layout path: it reads module identifiers, runs the
 * table-creation scripts, then pairs a GetColumns lookup of each table's current columns with a
 * list of expected names and hands both to CompareColumns. CompareColumns returns ALTER TABLE
 * statements, and these run only when the text is non-empty. Every statement is sent through the
 * caller's transaction object rather than a separate connection. PrepareReportingData and
 * SetApplicationAlias load scripts from resources, fill their placeholders and run them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Exceptions;

using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.DataLayer.StoredProcedure;



namespace BriveTor.ASM.BusinessLogic
{
    public class ReportingRepository
    {
        public ReportingRepository()
        {

        }


        /// <summary>
        /// Runs a script for its side effects on a command created from the caller's transaction.
        /// The cast assumes the transaction creates SqlCommand instances and throws if it does not.
        /// </summary>
        void ExecuteSingleShotScriptQuery(Transaction tr, string sql)
        {
            var cmd = (SqlCommand)tr.DBL_Transaction.CreateCommand();
            cmd.CommandText = sql.ToString();
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Also used to run DDL batches; callers ignore the returned first column of the first row.
        /// </summary>
        object ExecuteScalarQuery(Transaction tr, string sql)
        {
            var cmd = (SqlCommand)tr.DBL_Transaction.CreateCommand();
            cmd.CommandText = sql.ToString();
            return cmd.ExecuteScalar();
        }

        /// <summary>
        /// The caller owns the returned reader; most callers here pass it straight to
        /// DataTable.Load.
        /// </summary>
        SqlDataReader ExecuteReaderQuery(Transaction tr, string sql)
        {
            var cmd = (SqlCommand)tr.DBL_Transaction.CreateCommand();
            cmd.CommandText = sql.ToString();
            return cmd.ExecuteReader();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. it's
        /// becomes it''s. A null input stays null.
        /// </summary>
        static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        string CreateTables()
        {
            return BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.reportingrepositorytables.sql");
        }


        /// <summary>
        /// The two overview tables have fixed names; each of the four assessment kinds exists once
        /// per rule module, with the module identifier appended to the table name.
        /// </summary>
        enum RRTables
        {
            repository_overview,
            repository_overview_group,
            repository_assessment_application,
            repository_assessment_action,
            repository_assessment_application_group,
            repository_assessment_action_group
        }

        string GetColumns(RRTables table)
        {
            return GetColumns(table, null);
        }

        string GetColumns(RRTables table, string modulename)
        {

            var sql = new StringBuilder();
            sql.AppendLine("declare @object_id int");
            var tablename = "";
            switch (table)
            {
                case RRTables.repository_overview:
                    {
                        tablename = "repository_overview";
                    }
                    break;
                case RRTables.repository_overview_group:
                    {
                        tablename = "repository_overview_group";
                    }
                    break;
                case RRTables.repository_assessment_application:
                    {
                        // Per-module tables have no usable name without the suffix, so an empty or
                        // null module name is rejected here.
                        if (string.IsNullOrEmpty(modulename))
                            throw (new Exception("Module name is a required param for assement by application tables"));
                        tablename = "repository_assessment_application_" + modulename;
                    }
                    break;
                case RRTables.repository_assessment_action:
                    {
                        if (string.IsNullOrEmpty(modulename))
                            throw (new Exception("Module name is a required param for assement by application tables"));
                        tablename = "repository_assessment_action_" + modulename;
                    }
                    break;
                case RRTables.repository_assessment_application_group:
                    {
                        if (string.IsNullOrEmpty(modulename))
                            throw (new Exception("Module name is a required param for assement by application tables"));
                        tablename = "repository_assessment_application_group_" + modulename;
                    }
                    break;
                case RRTables.repository_assessment_action_group:
                    {
                        if (string.IsNullOrEmpty(modulename))
                            throw (new Exception("Module name is a required param for assement by application tables"));
                        tablename = "repository_assessment_action_group_" + modulename;
                    }
                    break;
                default:
                    throw (new Exception("There is no SQL defined for the table requested"));
            }

            sql.AppendFormat("select @object_id  = object_id from sys.tables where name = '{0}'", EscapeSqlLiteral(tablename));
            sql.AppendLine();
            sql.AppendLine("select name from sys.columns where object_id = @object_id");

            return sql.ToString();
        }

        /// <summary>
        /// With customReportsOnly set, only modules whose OpenQuery flag is 1 are listed, which
        /// narrows every table check that uses this list.
        /// </summary>
        string GetModules(bool customReportsOnly=false)
        {
            var sql = new StringBuilder();
            sql.AppendLine("SELECT [identifier] FROM [asm_rule_module]");
            if (customReportsOnly)
            {
                sql.AppendLine("WHERE [OpenQuery] = 1");
            }

            return sql.ToString();
        }

        /// <summary>
        /// Lists the rule group identifiers of one module. These names become the columns of that
        /// module's application tables.
        /// </summary>
        string GetRuleGroups(string modulename)
        {
            var sql = new StringBuilder();
            sql.AppendLine("select arg.identifier from asm_rule_group arg inner join asm_rule_module arm on arg.rule_module_id = arm.rule_module_id and arm.identifier = '" + EscapeSqlLiteral(modulename) + "'");
            return sql.ToString();
        }

        /// <summary>
        /// Lists every distinct action reachable from the module's rules through choices and
        /// sub-actions. DISTINCT matters because several choices can lead to the same action, and a
        /// repeated name would produce a repeated ADD for the same column.
        /// </summary>
        string GetActions(string modulename)
        {
            var sql = new StringBuilder();
            sql.AppendLine("select distinct aa.identifier from act_choice ac inner join asm_rule ar on ar.rule_id = ac.rule_id inner join asm_rule_group arg on arg.rule_group_id = ar.rule_group_id inner join asm_rule_module arm on arm.rule_module_id = arg.rule_module_id and arm.identifier = '" + EscapeSqlLiteral(modulename) + "' inner join act_sub_action asa on asa.sub_action_id = ac.sub_action_id inner join act_action aa on aa.action_id = asa.action_id");
            return sql.ToString();
        }

        bool TableMatch(System.Data.DataTable dt)
        {
            return false;
        }

        /// <summary>
        /// dttable holds the table's existing column names in column 0, dtmodules the expected
        /// names in column 0, and tablename is placed unquoted into the returned ALTER TABLE
        /// statements. Example: existing {a, b}, expected {a, c}, tablename repository_overview
        /// gives additions c, then a_remediation and c_remediation, as ADD c INT NULL, ADD
        /// a_remediation BIT NULL and ADD c_remediation BIT NULL.
        /// </summary>
        string CompareColumns(System.Data.DataTable dttable, System.Data.DataTable dtmodules, string tablename)
        {
            
            //Find if we have some additional modules
            var dtadditions = dtmodules.Clone();
            // Each expected name that matches no existing column is queued as a new column.
            foreach (System.Data.DataRow drmodules in dtmodules.Rows)
            {
                string modulename = drmodules[0].ToString();
                bool match = false;

                foreach (System.Data.DataRow dttab in dttable.Rows)
                {
                    
                    if (dttab[0].ToString() == modulename)
                    {
                        match = true;                        
                        break;
                    }
                }
                if (!match)
                {
                    object[] o = { modulename };
                    dtadditions.Rows.Add(o);
                }
            }

            // Only the overview table gets a companion <module>_remediation column for each
            // module.
            if(tablename == "repository_overview"){
                foreach (System.Data.DataRow drmodules in dtmodules.Rows)
                {
                    string modulename = drmodules[0].ToString();
                    bool match = false;

                    string remediation_tablename = string.Format("{0}_remediation", modulename);

                    foreach (System.Data.DataRow dttab in dttable.Rows)
                    {
                        if (dttab[0].ToString() == remediation_tablename)
                        {
                            match = true;
                            break;
                        }
                    }
                    if (!match)
                    {
                        object[] o = { remediation_tablename };
                        dtadditions.Rows.Add(o);
                    }
                }
            }
            
            // The expected names are also appended to dttable, so the flag pass below covers them
            // as well as the existing columns.
            foreach (System.Data.DataRow drmodules in dtmodules.Rows)
            {
                dttable.Rows.Add(drmodules.ItemArray);
            }

            // The added column sits at index 1 and holds the per-row drop flag read by the SQL
            // pass below.
            dttable.Columns.Add("delete", typeof(bool));

            foreach (System.Data.DataRow drtables in dttable.Rows)
            {
                drtables[1] = false;
                //Find any extra columns
                string modulename = drtables[0].ToString();
                
                // A row whose name equals an expected name, or an expected name plus _remediation,
                // keeps a false flag.
                foreach (System.Data.DataRow drmodules in dtmodules.Rows)
                {
                    if (drmodules[0].ToString() == modulename || string.Format("{0}_remediation", drmodules[0].ToString()) == modulename)
                    {
                        drtables[1] = false;
                        break;
                    }
                }

                // Columns ending in _static are held at false in every case.
                if (modulename.EndsWith("_static"))
                    drtables[1] = false;
            }

            //Build SQL
            var sql = new StringBuilder();
            foreach (System.Data.DataRow drtables in dtadditions.Rows)
            {
                // Remediation columns are BIT; every other added column is INT. The test uses the
                // column name's suffix, so an expected name ending in remediation also gets BIT.
                if(drtables[0].ToString().EndsWith("remediation")){
                    sql.AppendFormat("ALTER TABLE dbo.{1} ADD {0} BIT NULL;", drtables[0].ToString(), tablename);
                }
                else{
                    sql.AppendFormat("ALTER TABLE dbo.{1} ADD {0} INT NULL;", drtables[0].ToString(), tablename);
                }
                sql.AppendLine();
            }

            // Only rows whose flag is true become DROP COLUMN statements.
            foreach (System.Data.DataRow drtables in dttable.Rows)
            {
                if ((bool)drtables[1] == true)
                {
                    sql.AppendFormat("ALTER TABLE dbo.{1} DROP COLUMN {0};", drtables[0].ToString(), tablename);
                    sql.AppendLine();
                }
            }

            return sql.ToString();
        }

        /// <summary>
        /// The resource template takes the module identifier as {0} and is appended once per module
        /// into a single batch. Any literal braces in the template would therefore have to be
        /// doubled for string.Format.
        /// </summary>
        string GetassessmentApplicationTablesSql(System.Data.DataTable modules)
        {
            var sql = new StringBuilder();
            var template = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.CreateReportingRepository.sql");
            foreach (System.Data.DataRow dr in modules.Rows)
            {
                sql.AppendLine(string.Format(template, dr[0].ToString()));
            }
            return sql.ToString();
        }

        string GetAfterCreateReportingRepositorySql()
        {
            return BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.BusinessLogic.AfterCreateReportingRepository.sql");
        }

        /// <summary>
        /// Order matters: the shared creation script runs first, then the per-module table script,
        /// so that the column lookups below find tables that exist. The after-create script runs
        /// last, once every module's columns have been adjusted.
        /// </summary>
        private void CreateAssessmentTables(Transaction tr, string sql, System.Data.DataTable modules)
        {
            ExecuteSingleShotScriptQuery(tr, sql);

            var assessmentsql = GetassessmentApplicationTablesSql(modules);
            ExecuteScalarQuery(tr, assessmentsql);

            foreach (System.Data.DataRow drmodule in modules.Rows)
            {
                //Check on application table
                var colsql = GetColumns(RRTables.repository_assessment_application, drmodule[0].ToString());
                // The rule-group and action queries are built once per module and reused for both
                // the plain and the group variant of each table.
                var rulegroupsql = GetRuleGroups(drmodule[0].ToString());

                var dr = ExecuteReaderQuery(tr, colsql);
                var dtexistingcols = new System.Data.DataTable();
                dtexistingcols.Load(dr);

                dr = ExecuteReaderQuery(tr, rulegroupsql);
                var dtrulegroups = new System.Data.DataTable();
                dtrulegroups.Load(dr);
                // Application tables get one column per rule group of the module.
                sql = CompareColumns(dtexistingcols, dtrulegroups, "repository_assessment_application_" + drmodule[0].ToString());
                if (!string.IsNullOrEmpty(sql))
                    ExecuteScalarQuery(tr, sql);
                //Check on reporting tables
                colsql = GetColumns(RRTables.repository_assessment_action, drmodule[0].ToString());
                var actionsql = GetActions(drmodule[0].ToString());
                dr = ExecuteReaderQuery(tr, colsql);

                dtexistingcols = new System.Data.DataTable();
                dtexistingcols.Load(dr);
                dr = ExecuteReaderQuery(tr, actionsql);
                var dtactions = new System.Data.DataTable();
                dtactions.Load(dr);
                // Action tables get one column per action reachable from the module's rules.
                sql = CompareColumns(dtexistingcols, dtactions, "repository_assessment_action_" + drmodule[0].ToString());
                if (!string.IsNullOrEmpty(sql))
                    ExecuteScalarQuery(tr, sql);


                colsql = GetColumns(RRTables.repository_assessment_application_group, drmodule[0].ToString());
                dr = ExecuteReaderQuery(tr, colsql);

                dtexistingcols = new System.Data.DataTable();
                dtexistingcols.Load(dr);
                dr = ExecuteReaderQuery(tr, rulegroupsql);
                dtrulegroups = new System.Data.DataTable();
                dtrulegroups.Load(dr);
                sql = CompareColumns(dtexistingcols, dtrulegroups, "repository_assessment_application_group_" + drmodule[0].ToString());
                if (!string.IsNullOrEmpty(sql))
                    ExecuteScalarQuery(tr, sql);


                colsql = GetColumns(RRTables.repository_assessment_action_group, drmodule[0].ToString());
                dr = ExecuteReaderQuery(tr, colsql);

                dtexistingcols = new System.Data.DataTable();
                dtexistingcols.Load(dr);
                dr = ExecuteReaderQuery(tr, actionsql);
                dtactions = new System.Data.DataTable();
                dtactions.Load(dr);
                sql = CompareColumns(dtexistingcols, dtactions, "repository_assessment_action_group_" + drmodule[0].ToString());
                if (!string.IsNullOrEmpty(sql))
                    ExecuteScalarQuery(tr, sql);
            }
            ExecuteScalarQuery(tr, GetAfterCreateReportingRepositorySql());
        }

        /// <summary>
        /// Returns flag which indicates that there are rule modules marked for custom reports.
        /// </summary>
        public bool ExistsCustomReportModules(Transaction tr)
        {
            var sqlModules = GetModules(customReportsOnly: true);

            var dtmodules = GetModules(tr, sqlModules);
            return dtmodules.Rows.Count > 0;
        }

        /// <summary>
        /// Loads the whole result of a module query into a new DataTable whose column 0 holds the
        /// identifiers.
        /// </summary>
        private DataTable GetModules(Transaction tr, string sqlModules)
        {
            var reader = ExecuteReaderQuery(tr, sqlModules);
            var dtmodules = new System.Data.DataTable();
            dtmodules.Load(reader);
            return dtmodules;
        }

        /// <summary>
        /// Check reporting repository tables and amend any structural changes required.  Start with default reporting tables (overview).
        /// Check each rule module and amend reporting tables sequentially.
        /// </summary>
        public void ValidateRepository(Transaction tr, bool customReportsOnly = false)            
        {
            var sql = GetModules(customReportsOnly);
            var modules = new System.Data.DataTable();
            modules = GetModules(tr, sql);

            CreateRRTables(tr, CreateTables(), modules);

            sql = GetColumns(RRTables.repository_overview);
            var reader = ExecuteReaderQuery(tr, sql);
            var dtexistingcols = new System.Data.DataTable();
            dtexistingcols.Load(reader);
            
            // Overview tables carry one column per module plus, for repository_overview only, a
            // _remediation column per module.
            sql = CompareColumns(dtexistingcols, modules, "repository_overview");
            if (!string.IsNullOrEmpty(sql))
                ExecuteScalarQuery(tr, sql);

            sql = GetColumns(RRTables.repository_overview_group);
            
            reader = ExecuteReaderQuery(tr, sql);
            dtexistingcols = new System.Data.DataTable();
            dtexistingcols.Load(reader);

            sql = CompareColumns(dtexistingcols, modules, "repository_overview_group");
            if (!string.IsNullOrEmpty(sql))
                ExecuteScalarQuery(tr, sql);
        }

        /// <summary>
        /// The body runs only when Version.IsLower reports the given version as lower than
        /// verConstant; otherwise the method does nothing.
        /// </summary>
        public void PrepareReportingData(Transaction tr, int[] version)
        {
            int[] verConstant = new int[] { 6, 0, 0, 17 };
            if (BriveTor.ASM.Common.Version.IsLower(version, verConstant))
            {
                // Assessment mappings are uploaded under a new GUID before the one-time sync
                // script runs. The script then receives the mapping object's Guid in place of
                // {LICENSE_GUID}.
                using (var bus = new AxisMappings(tr))
                {
                    bus.UploadAssessmentMappings(Guid.NewGuid().ToString()) ;
                    var sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.SaveToReportingRepository.AnalysedAppsOneTimeSync.sql");
                    sql = sql.Replace("{LICENSE_GUID}", bus.Guid);
                    ExecuteSingleShotScriptQuery(tr, sql);
                }

                RuleModuleManager rmm = null;
                IEnumerable<KeyValuePair<string, string>> rmids = null;
                List<Use> uses = Synchronisation.GetUses(tr);
                
                using (var sh = new ServiceHelper(tr.DBL_Transaction.DBConfiguration))
                {
                    // The rule-module manager is chosen by the database configuration's
                    // identifier; its key/value pairs drive the per-module loop below.
                    rmm = Singleton<RuleModuleManagers>.Instance.GetRuleModuleManager(tr.DBL_Transaction.DBConfiguration.Identifier);
                    rmids = rmm.GetRuleModuleProductEnumerable();
                }

                foreach (var rmid in rmids)
                {
                    using (var bus = new AxisMappings(tr, rmids, rmid.Key))
                    {
                        // The unlocked-apps script is filled with the current module's key in
                        // place of {RULE_MODULE_IDENTIFIER}.
                        var sql = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.SaveToReportingRepository.AsymeticUnlockedApps.sql");
                        sql = sql.Replace("{RULE_MODULE_IDENTIFIER}", rmid.Key);

                        List<Use> lis = new List<Use>();
                        using (var reader = ExecuteReaderQuery(tr, sql))
                        {
                            while (reader.Read())
                            {
                                // Column 0 of the script's result is read as the product
                                // identifier and column 2 as the application SID. A row with no
                                // matching Use is skipped, so only known uses reach the unlock
                                // script.
                                Use u = uses.FirstOrDefault(use => use.ProductIdentifier == reader.GetString(0) && use.AppSID == reader.GetInt32(2));
                                if (u != null)
                                    lis.Add(u);
                            }
                        }

                        // An unlock script is built and run only when at least one use matched.
                        // The transaction's shared command object is reused, so its previous text
                        // is overwritten.
                        if (lis.Count > 0)
                        {
                            string unlockScript = bus.ConstructUnlockScript(lis);
                            tr.DBL_Transaction.Cmd.CommandType = System.Data.CommandType.Text;
                            
                            tr.DBL_Transaction.Cmd.CommandText = unlockScript;
                            tr.DBL_Transaction.Cmd.ExecuteNonQuery();
                        }
                    }
                }                
            }

        }

        void CreateRRTables(Transaction tr, string sql, DataTable modules)
        {
            CreateAssessmentTables(tr, sql, modules);
        }

        /// <summary>
        /// Runs the alias script once per rule module, because the script is scoped by
        /// {MODULE_IDENTIFIER}. Text values are quote-escaped before substitution. The numeric SID
        /// and the parsed version number are inserted as they are. A null text argument removes its
        /// placeholder, since string.Replace treats a null replacement as empty.
        /// </summary>
        public static void SetApplicationAlias(
            DataLayer.BaseLayer.Transaction tran,
            int sticky_application_id,
            string product_name,
            string manufacturer,
            string version_string)
        {
            // The command is created before the loop so that tran.Cmd exists when each filled
            // script is assigned to it.
            tran.CreateCommand();
            var script_template = Resource.GetStringResource("BriveTor.ASM.BusinessLogic.ReportingRepository.set_application_alias.sql");
            var modules = asm_rule_module.RetrieveAll(tran);
            foreach (var x in modules)
            {
                var script = script_template;
                script = script.Replace("{PRODUCT_NAME}", EscapeSqlLiteral(product_name));
                script = script.Replace("{MANUFACTURER}", EscapeSqlLiteral(manufacturer));
                script = script.Replace("{VERSION_STRING}", EscapeSqlLiteral(version_string));
                script = script.Replace("{VERSION_NUMBER}", BriveTor.ASM.Common.Version.ParseVersion(version_string).ToString());
                script = script.Replace("{MODULE_IDENTIFIER}", EscapeSqlLiteral(x.identifier));
                script = script.Replace("{APP_SID}", sticky_application_id.ToString());
                tran.Cmd.CommandText = script;
                tran.Cmd.CommandType = System.Data.CommandType.Text;
                tran.Cmd.ExecuteNonQuery();
            }
        }
    }
}
