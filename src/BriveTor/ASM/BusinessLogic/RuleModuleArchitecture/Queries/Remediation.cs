/*
 * Turns the rows of an attributes query result into pairs of an AttributeValue and its display
 * text, dropping module-dependent attributes whose module is not in rule_module_ids. Each row is
 * read by column name, a null column leaves that property at its default from a new
 * AttributeValue, and the display text is chosen by the parsed data type, with dates formatted by
 * FormatDate.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;
using System.Data;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Queries
{
    public class Remediation
    {
        public static List<Tuple<AttributeValue, string>> GetAppAttributes(DataTable attributes_view_results, List<int> rule_module_ids)
        {
            List<Tuple<AttributeValue, string>> attr_list = new List<Tuple<AttributeValue, string>>();

            try
            {
                AttributeValue attr;
                string value;

                foreach (DataRow row in attributes_view_results.Rows)
                {
                    attr = new AttributeValue();

                    attr.ModuleDependant = Convert.ToBoolean(row["module_dependant"]);

                    // module_id keeps its default when the column is null, so a module-dependent
                    // attribute without a module id passes the check below.
                    attr.ModuleID = row["module_id"] != DBNull.Value ? Convert.ToInt32(row["module_id"]) : attr.ModuleID;

                    if (attr.ModuleDependant)
                    {
                        if (attr.ModuleID.HasValue)
                        {
                            // Module-dependent attributes are skipped when their module is not in
                            // the list; attributes that are not module-dependent are always kept.
                            if (!rule_module_ids.Contains(attr.ModuleID.Value))
                                continue;
                        }
                    }

                    attr.StickyApplicationID = Convert.ToInt32(row["sticky_application_id"]);
                    attr.UniqueIdentifier = Convert.ToString(row["unique_identifier"]);
                    attr.IsSystem = Convert.ToBoolean(row["is_system"]);
                    attr.Name = Convert.ToString(row["name"]);
                    // Parsed by member name, ignoring case; a name that matches no member throws
                    // and ends up in the catch below.
                    attr.DataType = (AttributeDataType)Enum.Parse(typeof(AttributeDataType), row["data_type"].ToString(), true);
                    attr.Locked = Convert.ToBoolean(row["locked"]);
                    attr.ShowInApplist = Convert.ToBoolean(row["show_in_applist"]);
                    attr.ShowInOverview = Convert.ToBoolean(row["show_in_overview"]);
                    attr.ShowInIssuesActions = Convert.ToBoolean(row["show_in_issues_action"]);
                    attr.ShowInRemediation = Convert.ToBoolean(row["show_in_remediation"]);
                    attr.TextValue = row["text_value"] != DBNull.Value ? Convert.ToString(row["text_value"]) : attr.TextValue;
                    attr.FloatValue = row["float_value"] != DBNull.Value ? Convert.ToDouble(row["float_value"]) : attr.FloatValue;
                    attr.DateValue = row["date_value"] != DBNull.Value ? Convert.ToDateTime(row["date_value"]) : attr.DateValue;
                    attr.BoolValue = row["boolean_value"] != DBNull.Value ? Convert.ToBoolean(row["boolean_value"]) : attr.BoolValue;
                    attr.PickValueId = row["pick_value_id"] != DBNull.Value ? Convert.ToInt32(row["pick_value_id"]) : attr.PickValueId;
                    attr.PickValue = row["pick_value"] != DBNull.Value ? Convert.ToString(row["pick_value"]) : attr.PickValue;
                    attr.RagValue = row["rag_value"] != DBNull.Value ? Convert.ToInt32(row["rag_value"]) : attr.RagValue;

                    value = null;

                    // Any data type without a case here leaves the display text null.
                    switch (attr.DataType)
                    {
                        case AttributeDataType.STRING:
                            value = attr.TextValue;
                            break;
                        case AttributeDataType.BOOLEAN:
                            value = attr.BoolValue.ToString();
                            break;
                        case AttributeDataType.DATE:
                            value = FormatDate(attr);
                            break;
                        case AttributeDataType.FLOAT:
                            value = attr.FloatValue.ToString();
                            break;
                        case AttributeDataType.LIST:
                            value = attr.PickValue;
                            break;
                        case AttributeDataType.RAG:
                            value = attr.RagValue.ToString();
                            break;
                    }

                    attr_list.Add(new Tuple<AttributeValue, string>(attr, value));
                }
            }
            catch(Exception ex)
            {
                // Any failure aborts the whole list, and the original exception is carried only as
                // text in the message, not as InnerException.
                throw new Exception(String.Format("Unable to correctly fetch attributes from the database: {0}", ex));
            }

            return attr_list;
        }

        private static string FormatDate(AttributeValue app_attr)
        {
            // Only the date-analysed standard attribute shows a time: the invariant culture gives
            // the day, abbreviated English month name, four-digit year and 24-hour time. Other
            // dates use the current culture's short date format.
            if (app_attr.UniqueIdentifier.Equals(StandardAttributes.DATE_ANALYZED))
            {
                DateTime utc = app_attr.DateValue;
                
                return utc.ToString("dd MMM yyyy, HH:mm", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
                return app_attr.DateValue.ToShortDateString();
        }
    }
}
