/*
 * Reports environment variable rows for the caller's applications. It loads an embedded query,
 * puts caller.ApplicationIDs in place of {APP_IDS}, and hands the query to SQLOnlyRule with a
 * three-field microcell layout.
 */
using System;

namespace BriveTor.ASM.VirtualisationModule.VOS
{
    using BriveTor.ASM.Common;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common.RuleModules;

    [ AppVVersion(Common.AppVVersion.Sequencer4_7p6 | Common.AppVVersion.Sequencer4_7p7) ]
    public class VENV_001 : RulePropertiesImplementation
    {
    	public VENV_001(RuleGroup rule_group) :
    		base(rule_group)
    	{
    	}

    	public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
    	{
    		string sql = Common.Resource.GetStringResource(sql_resource_name).Replace("{APP_IDS}", caller.ApplicationIDs);
            SQLOnlyRule.ProcessApplications(tran, caller, sql, cell_fields_def, this);
    	}

    	private static string sql_resource_name = "BriveTor.ASM.VirtualisationModule.VOS.VENV_001.sql";
    	/// <summary>
    	/// Each entry pairs a number with a value type and a field name. The environment table id
    	/// is declared as a string here.
    	/// </summary>
    	private static SQLOnlyRule.MicrocellFormat[] cell_fields_def = new SQLOnlyRule.MicrocellFormat[]
        {
        	new SQLOnlyRule.MicrocellFormat(1, typeof(string), "environment_variable_name"),
        	new SQLOnlyRule.MicrocellFormat(2, typeof(string), "value" ),
        	new SQLOnlyRule.MicrocellFormat(3, typeof(string), "environment_table_id" )
        };
    }
}
