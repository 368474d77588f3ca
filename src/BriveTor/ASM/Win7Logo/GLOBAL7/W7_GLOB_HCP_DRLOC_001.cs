/*
 * Reports, for each application, Dir-file path entries that contain any string from the
 * "Directory" lookup as a whole path segment. ProcessApplications turns the lookup strings into an
 * OR chain of LIKE tests on drloc.[path] and puts it and the caller's application ids into the SQL
 * resource. It then passes the result to SQLOnlyRule with a two-field layout.
 */
using System;
using System.Text;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.Win7Logo.GLOBAL7
{
    //=================================================================
    // RULE_ID: "W7_GLOB_HCP_DRLOC_001"
    // TITLE  : "Hardcoded installation or file paths in Dir files"
    // GROUP  : "GLOBAL"
    //
    // DESCR  : "This rule detects use of TARGETDIR, HOMEDRIVE or 
    //           the root path where Windows is installed"
    // SQL    : W7_GLOB_HCP_DRLOC_001.sql
    //=================================================================
    class W7_GLOB_HCP_DRLOC_001 : RulePropertiesImplementation
    {
        static string sql_resource_name = "BriveTor.ASM.Win7.GLOBAL.W7_GLOB_HCP_DRLOC_001.sql";
        /// <summary>
        /// Each reported row carries a signature and a path, both strings.
        /// </summary>
        static SQLOnlyRule.MicrocellFormat[] cell_fields_def = 
        {
            new SQLOnlyRule.MicrocellFormat(1,  typeof(string), "signature"),
            new SQLOnlyRule.MicrocellFormat(2, typeof(string), "path"),
        };

        public W7_GLOB_HCP_DRLOC_001(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            // prepare search list
            StringBuilder sb = new StringBuilder();
            DataTable dir = BriveTor.ASM.DataLayer.EntityLayer.asm_globalisation_lookup.GetStringsByType(tran, "Directory");
            foreach (DataRow dr in dir.Rows)
                sb.Append(string.Format("{0}drloc.[path] LIKE '%\\{1}\\%'", sb.Length == 0 ? "" : " OR ", dr["value"].ToString().Replace("'", "''")));
            
            // An empty lookup leaves {LIKE_DIRECTORY_LIST} replaced by an empty string.
            SQLOnlyRule.ProcessApplications(tran, 
                caller, 
                Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs).Replace("{LIKE_DIRECTORY_LIST}", sb.ToString()), 
                cell_fields_def, 
                this);
        }
    }
}
