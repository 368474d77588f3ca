/*
 * Fetches chart images and chart data from the chart web service. Issue distribution charts come
 * back as raw bytes built from fixed form parameters. RAG pie charts are built by packing red,
 * amber, green and undefined counts with an appearance description, then decoding the returned
 * bytes into a Bitmap. The two RAG methods share one recovery pattern: when the error is a session
 * timeout and FacadeCommon.Login succeeds, the same call is repeated with the same arguments;
 * other errors go to HandleError and the method returns null.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Facades
{
    public class ChartFacade : BaseFacade
    {
        /// <summary>
        /// This method has no try block, so service exceptions, timeouts included, reach the caller
        /// unhandled. The form parameters are three key/value pairs: the module identifier, a
        /// resolution fixed at "quick_start" and a page fixed at "0".
        /// </summary>
        public static byte[] GetIssueDistributionBarChart(List<Int32> app_sids, string moduleidentifier)
        {

            ASM.Common.WebServices.PairOfStringString parameters1 = new ASM.Common.WebServices.PairOfStringString();
            parameters1.first = "FRMKEY_MODULE_ID";
            parameters1.second = moduleidentifier;

            ASM.Common.WebServices.PairOfStringString parameters2 = new ASM.Common.WebServices.PairOfStringString();
            parameters2.first = "FRMKEY_RESOLUTION";
            parameters2.second = "quick_start";

            ASM.Common.WebServices.PairOfStringString parameters3 = new ASM.Common.WebServices.PairOfStringString();
            parameters3.first = "FRMKEY_PAGE";
            parameters3.second = "0";

            ASM.Common.WebServices.PairOfStringString[] parameters = { parameters1, parameters2, parameters3 };

            byte[] image = null;
            // ToArray is called on app_sids, so the list must not be null; the two null arguments
            // go to the service as they are.
            image = WebServiceFactory.ASMChart.GetIssueDistributionBarChart(UserProfile.Session, app_sids.ToArray(), null, parameters, null);

            return image;
        }

        /// <summary>
        /// The size is copied into the service's own Size type. visableLabel only toggles label
        /// visibility; the legend is hidden in both branches.
        /// </summary>
        public static Bitmap GetModuleRagByAppSizedChart(int red, int amber, int green, int undefined, System.Drawing.Size size, Boolean visableLabel)
        {
            try {

                ChartAppearance chartParams = null;
                ASM.Common.WebServices.Rags rags = new ASM.Common.WebServices.Rags();
                rags.Red = red;
                rags.Amber = amber;
                rags.Green = green;
                rags.Undefined = undefined;

                if (visableLabel)
                {

                    chartParams = new ASM.Common.WebServices.ChartAppearance();
                    chartParams.ChartType = SeriesChartType.Pie;
                    chartParams.Labels = new ASM.Common.WebServices.Labels();
                    chartParams.Labels.BorderThickness = 0;
                    chartParams.Labels.BorderColour = new ColourRgb();
                    chartParams.Labels.BorderDrawStyle = ChartDashStyle.Solid;
                    chartParams.Labels.Visible = true;
                    chartParams.Legend = new Legend();
                    chartParams.Legend.Visible = false;
                } else
                {
                    chartParams = new ASM.Common.WebServices.ChartAppearance();
                    chartParams.ChartType = SeriesChartType.Pie;
                    chartParams.Labels = new ASM.Common.WebServices.Labels();
                    chartParams.Labels.BorderThickness = 0;
                    chartParams.Labels.BorderColour = new ColourRgb();
                    chartParams.Labels.BorderDrawStyle = ChartDashStyle.Solid;
                    chartParams.Labels.Visible = false;
                    chartParams.Legend = new Legend();
                    chartParams.Legend.Visible = false; 
                }
                chartParams.Size = new ASM.Common.WebServices.Size();
                chartParams.Size.Width = size.Width;
                chartParams.Size.Height = size.Height;

                // Unlike the other calls in this file, this one passes no session token, only the
                // counts and the appearance.
                byte[] image = WebServiceFactory.ASMChart.GetRagChartImageBytesFromRags(rags, chartParams);

                Bitmap imageToReturn = null;
                // A null byte array from the service yields a null Bitmap without raising an
                // error.
                if (image != null)
                {
                    using (System.IO.MemoryStream imageMemStream = new System.IO.MemoryStream(image))
                    {
                        // Copying into a new Bitmap lets both the stream and the decoded image be
                        // disposed here; a GDI+ image loaded from a stream needs that stream open
                        // for its lifetime, so returning streamImage itself would leave it
                        // unusable.
                        using (Image streamImage = Image.FromStream(imageMemStream))
                            imageToReturn = new Bitmap(streamImage);
                    }
                }
                return imageToReturn;
            }
            catch (Exception e)
            {
                // The retry is recursive, so the call repeats as long as each timeout is followed
                // by a successful login.
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                    return GetModuleRagByAppSizedChart(red, amber, green, undefined, size, visableLabel);
                else
                    HandleError("BriveTor.ASM.Facades.ChartFacade.cs", "There was an error retreiving the chart", e);
            }

            return null;
        }

        /// <summary>
        /// The nullable image ids are passed straight to the service together with the current
        /// session token.
        /// </summary>
        public static ASM.Common.WebServices.Chart GetPieChartRagCounts(String module_identifier, int? image_id, int? pre_image_id, int custom_report_id)
        {
            try {

                return WebServiceFactory.ASMChart.GetRagChartPieData(UserProfile.Session, module_identifier, image_id, pre_image_id, custom_report_id);
            } catch (Exception e) {
                if (FacadeCommon.ExceptionIsTimeout(e) && FacadeCommon.Login())
                    return GetPieChartRagCounts(module_identifier, image_id, pre_image_id, custom_report_id);
                else
                    HandleError("BriveTor.ASM.Facades.ChartFacade.cs", "There was an error retreiving the chart", e);
            }
            // This is reached only after HandleError has dealt with an error that was not a
            // recoverable timeout.
            return null;
        }

    }
}
