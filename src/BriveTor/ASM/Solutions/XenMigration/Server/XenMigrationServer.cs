/*
 * Describes one solution template. It resolves a token from the current web session or request and
 * passes it to SolutionManager and UserAdmin, so it needs a live HttpContext. It lists the stacks
 * for this template and links each one back to it. It stores and loads a per-solution list of
 * selected ids, and it offers one report.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.BusinessLogic.Service;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Solutions.Xen.Server.Common;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.XenMigration.Server
{
    public class XenMigrationServer : XenServerCommon
    {
        /// <summary>
        /// The token is read again on every access. The session value comes first, then a request
        /// parameter of the same name, and an empty string if neither exists.
        /// </summary>
        private string Token
        {
            get
            {
                var token = System.Web.HttpContext.Current.Session["FRMKEY_TOKEN"];
                if (token == null)
                {
                    token = System.Web.HttpContext.Current.Request.Params["FRMKEY_TOKEN"];
                    if (token == null)
                        token = "";
                }
                return token.ToString();
            }
        }

        public XenMigrationServer()
        {
            Id = "82FFC917-916A-4F48-95FB-314FCBE3BC84";
            Name = "XenDesktop 7 Adoption";
            Description = "Select this template if you are moving from an environment that is not XenApp or XenDesktop to a one that is.";         
        }

        #region Solution Overrides

        public override System.Collections.ObjectModel.ReadOnlyCollection<BriveTor.ASM.Common.Extensions.ISolution> Solutions
        {
            get
            {
                // ToList materializes the stacks, so the SolutionTemplate assignments below stay
                // on the objects that are returned.
                var allStacksForSolution = SolutionManager.ReadAllStacksForSolution(Token, this).ToList();
                foreach (var solutionConfig in allStacksForSolution)
                {
                    solutionConfig.SolutionTemplate = this;
                }
                return new System.Collections.ObjectModel.ReadOnlyCollection<BriveTor.ASM.Common.Extensions.ISolution>(allStacksForSolution.OfType<BriveTor.ASM.Common.Extensions.ISolution>().ToList());
            }
        }

        public override void SaveSelection(List<int> selection, ISolution solution)
        {            
            // The key is built from the solution's identifier, so identifier "A1" gives
            // "Solution.Selection.A1". GetSelection must build the same string to read it back.
            var name = "Solution.Selection."+solution.Identifier;
            UserAdmin.SetSelection(Token, selection, name);
        }

        public override List<int> GetSelection(ISolution solution)
        {            
            var name = "Solution.Selection." + solution.Identifier;
            return UserAdmin.GetSelection(Token, name);
        }

        public override List<CoreReportData> GetReportsData(ISolution solution)
        {
            var returnValue = new List<CoreReportData>();
            // Each solution gets exactly one report entry, named by its identifier.
            returnValue.Add(new CoreReportData(ReportType.Report, solution.Identifier, "XenDesktop Adoption Report", "XenMigrationReport"));
            return returnValue;
        }
        #endregion

        public override bool Enable
        {
            // The template is enabled with no condition.
            get { return true; }
        }

    }
}
