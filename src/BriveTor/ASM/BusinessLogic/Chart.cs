/*
 * Reads the RAG pie chart counts for one module, image pair and custom report from a stored
 * procedure and returns them as five out parameters.
 */
using BriveTor.ASM.Common.BusinessLogic;
using System;
using System.Data.SqlClient;
using System.Data;

namespace BriveTor.ASM.BusinessLogic
{
    #region PieChartArea

    public static class Chart
    {
        /// <summary>
        /// Each result row holds a rag code and a countofcst. Codes 0, 5, 10, -1 and 99 fill green,
        /// amber, red, unanalysed and locked. All outputs start at zero, so a code with no row
        /// reports 0, and a code outside these five is ignored. If two rows share a code, the later
        /// row wins. For example, rows (0, 12) and (10, 3) give green 12, red 3 and zero for the
        /// rest.
        /// </summary>
        public static void GetRagChartPieData(Transaction tran, string module_identifier, int? pre_image_id, int? image_id, int custom_report_id, out int green, out int amber, out int red, out int unanalysed, out int locked)
        {
            green = 0;
            amber = 0;
            red = 0;
            unanalysed = 0;
            locked = 0;

            using (SqlCommand com = (SqlCommand)tran.CreateCommand())
            {
                com.CommandText = "[dbo].[get_estate_pie_chart_cst]";
                com.CommandType = CommandType.StoredProcedure;

                // A null image id is sent as DBNull; otherwise the value is sent in its string
                // form.
                if (pre_image_id != null)
                    com.Parameters.Add(new SqlParameter("@pre_image_id", pre_image_id.Value.ToString()));
                else
                    com.Parameters.Add(new SqlParameter("@pre_image_id", DBNull.Value));

                if (image_id != null)
                    com.Parameters.Add(new SqlParameter("@image_id", image_id.Value.ToString()));
                else
                    com.Parameters.Add(new SqlParameter("@image_id", DBNull.Value));

                com.Parameters.Add(new SqlParameter("@custom_report_id", custom_report_id));
                com.Parameters.Add(new SqlParameter("@module_identifier", module_identifier));

                var adapNumber = new SqlDataAdapter();
                adapNumber.SelectCommand = com;
                var dtCST = new DataTable();
                adapNumber.Fill(dtCST);

                foreach (DataRow rg in dtCST.Rows)
                {
                    const int RAG_GREEN = 0;
                    const int RAG_RED = 10;
                    const int RAG_AMBER = 5;
                    const int RAG_UNANALYSED = -1;
                    const int RAG_LOCKED = 99;
                    // rag is parsed through its string form, so any numeric column type matches
                    // the constants.
                    int r = int.Parse(rg["rag"].ToString());
                    switch (r)
                    {
                        case RAG_GREEN:
                            green = (int)rg["countofcst"];
                            break;
                        case RAG_RED:
                            red = (int)rg["countofcst"];
                            break;
                        case RAG_AMBER:
                            amber = (int)rg["countofcst"];
                            break;
                        case RAG_UNANALYSED:
                            unanalysed = (int)rg["countofcst"];
                            break;
                        case RAG_LOCKED:
                            locked = (int)rg["countofcst"];
                            break;
                    }
                }
            }
        }
    }

    #endregion
}
