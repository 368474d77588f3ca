/*
 * Fetches one rule's version log from the rule-version service and returns it as the local typed
 * VersionLogDataTable, reporting failures through RuleVersionFacade_ErrorHandler and returning
 * null, with no retry.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.WebServices;
using System.Data;

namespace BriveTor.ASM.Facades
{
	/// <summary>
	/// Summary description for RuleVersionFacade.
	/// </summary>
	public class RuleVersionFacade: BaseFacade
	{
                public static RuleDataSet.VersionLogDataTable RetrieveVersionLogDataTable(int rule_id)
                {
                    RuleDataSet.VersionLogDataTable webserviceverlog;
                    try
                    {
                        webserviceverlog = new RuleDataSet.VersionLogDataTable();
                        // Merging copies the service's table into the local typed table. Because
                        // the table is created inside the try, a failure returns null rather than
                        // a partly filled table.
                        webserviceverlog.Merge(WebServiceFactory.ASMRuleVersion.RetreiveVersionLogDataTable( UserProfile.Session, rule_id ));
                        return webserviceverlog;
                    }
                    catch(Exception e)
                    {
                        string err_str = "There was an error retrieving Rule Version Log data.";
                        RuleVersionFacade_ErrorHandler(e,err_str);
                    }
                    return null;
                }

                public static void RuleVersionFacade_ErrorHandler(Exception se, string err_str)
                {
                    HandleError("BriveTor.ASM.Facades.VMConfigurationFacade.cs", err_str, se);
                }
	}
}
