using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.Service;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Solutions.Xen.Server.Common;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using System.Collections.ObjectModel;
using System.Web;
using System.Linq;

namespace BriveTor.ASM.Solutions.XenUpgrade.Server
{
    /// <summary>
    /// Server side of the Xen Upgrade solution.
    /// </summary>
    public class XenUpgradeServer : XenServerCommon
    {

        /// <summary>
        /// Returns the Session token.
        /// </summary>
        private string Token
        {
            get
            {
                // The session value takes precedence; the request parameter of the same name is
                // read only when the session holds none.
                object token = HttpContext.Current.Session["FRMKEY_TOKEN"];
                if (token == null)
                {
                    token = HttpContext.Current.Request.Params["FRMKEY_TOKEN"];
                    if (token == null)
                        token = "";
                }

                return token.ToString();
            }
        }

        /// <summary>
        /// Returns a list of the available solutions depending on the application stacks available to a given user.
        /// </summary>
        public override ReadOnlyCollection<ISolution> Solutions
        {
            get
            {
                List<SolutionConfig> solutions = SolutionManager.ReadAllStacksForSolution(Token, this);

                foreach (SolutionConfig solution in solutions)
                {
                    // Each config is linked back to this server instance before being exposed as a
                    // solution.
                    solution.SolutionTemplate = this;
                }

                // OfType drops any entry that does not implement ISolution instead of throwing.
                return new ReadOnlyCollection<ISolution>(solutions.OfType<ISolution>().ToList());
            }
        }

        /// <summary>
        /// Save the sites selection in the BriveTor database.
        /// </summary>
        /// <param name="selection">Selection</param>
        /// <param name="solution">Solution</param>
        override public void SaveSelection(List<int> selection, ISolution solution)
        {
            // This key must match the one built in GetSelection; an identifier of 42 gives
            // "Solution.Selection.42".
            string key = "Solution.Selection." + solution.Identifier;

            UserAdmin.SetSelection(Token, selection, key);
        }

        /// <summary>
        /// Retrieve the previously saved sites selection.
        /// </summary>
        /// <param name="solution">Solution</param>
        /// <returns>The site selection</returns>
        override public List<int> GetSelection(ISolution solution)
        {
            // Same key format as SaveSelection, so a selection saved for a solution is read back
            // under its identifier.
            string key = "Solution.Selection." + solution.Identifier;

            return UserAdmin.GetSelection(Token, key);
        }

        /// <summary>
        /// Returns the list of reports available.
        /// </summary>
        /// <param name="solution">Solution</param>
        /// <returns>A list of the relevant reports</returns>
        override public List<CoreReportData> GetReportsData(ISolution solution)
        {
            List<CoreReportData> reportsData = new List<CoreReportData>();

            // Xenapp Upgrade report.
            reportsData.Add(new CoreReportData(ReportType.Users, solution.Identifier, @"XenDesktop Upgrade Report", "XenAppUpgradeReport"));

            return reportsData;
        }

        /// <summary>
        /// Is the solution enabled on initialization.
        /// </summary>
        override public bool Enable
        {
            // Always true, independent of user or configuration.
            get { return true; }
        }
    }
}
