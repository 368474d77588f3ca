/*
 * Loads application aliases with their product details and attribute values, and sets or clears
 * the alias for a sticky application id. Read fetches alias rows paired with product rows and
 * wraps each in an Application. It then fills each one's attribute list through
 * GetApplicationAttributes, which runs one further query per application. CacheIsUptoDate lets a
 * caller holding a cached result see whether any of five underlying tables changed since its last
 * check. Every method runs inside the caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.BusinessLogic
{
    public class ApplicationAlias
    {
        /// <summary>
        /// Turns each attribute row for one sticky application into an AttributeValue. The list
        /// keeps the query's row order and is empty when no rows come back.
        /// </summary>
        private static List<AttributeValue> GetApplicationAttributes(Transaction tr, int sticky_application_id)
        {
            DataTable t_attributes = atr_attribute.GetApplicationAttributeValues(tr.DBL_Transaction, sticky_application_id);
            List<AttributeValue> attributes = new List<AttributeValue>();

            foreach (DataRow row in t_attributes.Rows)
            {
                AttributeValue value = new AttributeValue();
                // The id and the data type are parsed from their text form. data_type must name an
                // AttributeDataType member, with case ignored, or Enum.Parse throws.
                value.StickyApplicationID = Int32.Parse(row["sticky_application_id"].ToString());
                value.UniqueIdentifier = row["unique_identifier"].ToString();
                value.IsSystem = Convert.ToBoolean(row["is_system"]);
                value.Name = row["name"].ToString();
                value.DataType = (AttributeDataType)Enum.Parse(typeof(AttributeDataType), row["data_type"].ToString(), true);
                // These flag columns are cast directly, so each must hold a non-null boolean.
                value.ModuleDependant = (bool)row["module_dependant"];
                value.Locked = (bool)row["locked"];
                value.ShowInApplist = (bool)row["show_in_applist"];
                value.ShowInOverview = (bool)row["show_in_overview"];
                value.ShowInIssuesActions = (bool)row["show_in_issues_action"];
                value.ShowInRemediation = (bool)row["show_in_remediation"];

                value.ModuleID = !Convert.IsDBNull(row["module_id"]) ? ((int?)row["module_id"]) : null;

                value.TextValue = row["text_value"].ToString();
                value.FloatValue = !Convert.IsDBNull(row["float_value"]) ? ((double?)row["float_value"]) : null;
                // A missing date becomes DateTime.MinValue rather than null, unlike the other
                // optional values, so callers must test against MinValue.
                value.DateValue = !Convert.IsDBNull(row["date_value"]) ? ((DateTime)row["date_value"]) : DateTime.MinValue;
                value.BoolValue = !Convert.IsDBNull(row["boolean_value"]) ? ((bool?)row["boolean_value"]) : null;

                value.PickValueId = !Convert.IsDBNull(row["pick_value_id"]) ? ((int?)row["pick_value_id"]) : null;
                value.PickValue = row["pick_value"].ToString();

                value.RagValue = !Convert.IsDBNull(row["rag_value"]) ? ((int?)row["rag_value"]) : null;

                attributes.Add(value);
            }
            return attributes;
        }    
        
        public static List<Objects.Application> Read(Transaction tran, List<int> sticky_ids)
        {
            // Capacity is only a hint. The result holds one entry per row returned, which may
            // differ from the number of ids requested.
            List<Objects.Application> applications = new List<Objects.Application>(sticky_ids.Count);

            List<Pair<asm_application_extended, fin_product>> apps = asm_application_extended.ReadApplicationAliases(tran.DBL_Transaction, sticky_ids);
            foreach (Pair<asm_application_extended, fin_product> p in apps)
            {
                // The identifier pairs the row's transient application_id, read through the
                // asm_application base type, with its sticky id.
                Objects.Application a = new Application(tran, new Common.BusinessLogic.ApplicationId((Common.BusinessLogic.TransientApplicationId)((asm_application)p.first).application_id, (Common.BusinessLogic.StickyApplicationId)p.first.sticky_application_id), p.first);
                a.RealManufacturer = p.second.manufacturer;
                a.RealProductName = p.second.name;
                a.RealVersionString = p.second.version_string;
                a.RealVersionNumber = p.second.version;

                // Attributes are looked up by the entity's Id, which is passed in as the sticky
                // application id.
                a.Attributes = GetApplicationAttributes(tran, ((DefaultEntityBase)a).Id);

                applications.Add(a);
            }

            return applications;
        }

        /// <summary>
        /// The five table hashes are joined into one string and compared with current_hash, which
        /// is overwritten either way. For example, a first call with null returns false and stores
        /// the hash, and a second call with no table changed returns true.
        /// </summary>
        public static bool CacheIsUptoDate(DataLayer.BaseLayer.Transaction aTran, ref string current_hash)
        {
            string hash = asm_application.Hash(aTran);
            hash += asm_sticky_application.Hash(aTran);
            hash += asm_sticky_application_state.Hash(aTran);
            hash += fin_product.Hash(aTran);
            hash += atr_application_attribute.Hash(aTran);

            if (current_hash == hash)
            {
                current_hash = hash;
                return true;
            }
            else
            {
                current_hash = hash;
                return false;
            }
        }
        
        /// <summary>
        /// Set and Clear both pass the sticky id on as an int to the alias routines of
        /// asm_application.
        /// </summary>
        public static void Set(Transaction tran, Common.BusinessLogic.StickyApplicationId app_sid, string product_name, string manufacturer, string version_string)
        {
            asm_application.SetApplicationAlias(tran.DBL_Transaction, (int)app_sid, product_name, manufacturer, version_string);
        }

        public static void Clear(Transaction tran, Common.BusinessLogic.StickyApplicationId app_sid)
        {
            asm_application.ClearApplicationAlias(tran.DBL_Transaction, (int)app_sid);
        }
    }
}
