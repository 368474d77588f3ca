/*
 * Finds, for each application, command lines that the embedded SQL query flags as SetACL
 * permission changes whose target matches a principal pattern. ProcessApplications builds an OR
 * chain beginning with a fixed User LIKE test and followed by one test per "User Principle" lookup
 * string. It puts the chain and the caller's application ids into the SQL resource text and passes
 * it to SQLOnlyRule with a source/target layout.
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
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win7Logo.GLOBAL7
{
    //=================================================================
    // RULE_ID: "W7_GLOB_SETACL"
    // TITLE  : "Usages of SetACL"
    // GROUP  : "GLOBAL"
    //
    // DESCR  : "This rule detects any files or registry permissions 
    //           being updated from the command line"
    // SQL    : W7_GLOB_SETACL.sql
    //=================================================================
    class W7_GLOB_SETACL : RulePropertiesImplementation
    {
        static string sql_resource_name = "BriveTor.ASM.Win7.GLOBAL.W7_GLOB_SETACL.sql";
        /// <summary>
        /// Every reported row carries two string fields, source and target, and SQLOnlyRule
        /// receives this layout with the query text.
        /// </summary>
        static SQLOnlyRule.MicrocellFormat[] cell_fields_def = 
        {
            new SQLOnlyRule.MicrocellFormat(1, typeof(string), "source"),
            new SQLOnlyRule.MicrocellFormat(2, typeof(string), "target"),
        };

        public W7_GLOB_SETACL(RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            StringBuilder sb = new StringBuilder();
            DataTable t = asm_globalisation_lookup.GetStringsByType(tran, "User Principle");
            // The fixed User test goes first so that each lookup value can follow with a leading
            // OR; without lookup rows the clause is just this one test.
            sb.Append("target like '%User%'");
            foreach (DataRow dr in t.Rows)
                sb.Append(string.Format(" OR target LIKE '%{0}%'", dr["value"].ToString().Replace("'", "''")));

            SQLOnlyRule.ProcessApplications(tran, 
                caller, 
                Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs).Replace("{LIKE_PRINCIPLE_LIST}", sb.ToString()), 
                cell_fields_def, 
                this);
}
    }
}
