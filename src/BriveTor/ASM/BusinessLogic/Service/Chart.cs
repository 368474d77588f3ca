/*
 * Opens a transaction through a PermissionsServiceHelper built from the token, has the
 * business-layer Chart fill the five RAG counts as out parameters, and then commits.
 */
using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class Chart
    {
        public static void GetRagChartPieData(string token, string module_identifier, int? pre_image_id, int? image_id, int custom_report_id, out int green, out int amber, out int red, out int unanalysed, out int locked)
        {
            using (PermissionsServiceHelper sh = new PermissionsServiceHelper(token))
            {
                sh.BeginTran();
                // If this call throws, the commit is skipped and the exception goes on to the
                // caller.
                BriveTor.ASM.BusinessLogic.Chart.GetRagChartPieData(sh.Transaction, module_identifier, pre_image_id, image_id, custom_report_id, out green, out amber, out red, out unanalysed, out locked);
                sh.CommitTran();
            }
        }
    }
}
