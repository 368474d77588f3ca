/*
 * Stores and reads named setting values for the product given by Configuration.ASM_PRODUCT_ID.
 * Each value lives in two rows: a prod_setting row that gives the name an id, and a
 * prod_product_setting row that holds the value for that id and product. Store finds or creates
 * both rows. Read only looks them up and returns null when either is missing, and ReadDate builds
 * on Read.
 */
using System;
using System.Linq;

using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.BusinessLogic
{
    public class ProductSetting
    {
        /// <summary>
        /// Upsert: the name row is created on first use, then the product value is inserted or, if
        /// one exists, overwritten. When a lookup returns several rows, the first is used.
        /// </summary>
        public static void Store(Common.BusinessLogic.Transaction Transaction, 
            string name, string value)
        {
            //Lookup setting, and create if it doesn't exist
            DataLayer.EntityLayer.prod_setting comp_set 
                = new DataLayer.EntityLayer.prod_setting();
            comp_set.setting = name;

            DataLayer.EntityLayer.prod_setting[] sets 
                = comp_set.Lookup(Transaction);
            if (sets.Length == 0)
                comp_set.Create(Transaction);
            else
                comp_set = sets[0];

            //Lookup product setting, and create if it doesn't exist, store value
            DataLayer.EntityLayer.prod_product_setting prod_set 
                = new DataLayer.EntityLayer.prod_product_setting();
            // The setting id comes from either the newly created row or the found row, so the name
            // row must be resolved before the value lookup.
            prod_set.setting_id = comp_set.setting_id;
            prod_set.product_id = Configuration.ASM_PRODUCT_ID;

            DataLayer.EntityLayer.prod_product_setting[] res 
                = prod_set.Lookup(Transaction);
            if (res.Length == 0)
            {
                prod_set.value = value;
                prod_set.Create(Transaction);
            }
            else
            {
                prod_set = res[0];
                prod_set.value = value;
                prod_set.Update(Transaction);
            }
        }


        /// <summary>
        /// Returns null rather than throwing when the name is unknown or has no value for this
        /// product. It never creates rows.
        /// </summary>
        public static string Read(Common.BusinessLogic.Transaction Transaction,
            string name)
        {
            string toreturn = null;
            //Lookup setting
            DataLayer.EntityLayer.prod_setting comp_set
                = new DataLayer.EntityLayer.prod_setting();
            comp_set.setting = name;

            DataLayer.EntityLayer.prod_setting[] sets
                = comp_set.Lookup(Transaction);
            if (sets.Length != 0)
            {
                comp_set = sets[0];
                //Lookup product setting
                DataLayer.EntityLayer.prod_product_setting prod_set
                    = new DataLayer.EntityLayer.prod_product_setting();
                prod_set.setting_id = comp_set.setting_id;
                prod_set.product_id = Configuration.ASM_PRODUCT_ID;

                DataLayer.EntityLayer.prod_product_setting[] res
                    = prod_set.Lookup(Transaction);
                if (res.Length != 0)
                {
                    prod_set = res[0];
                    toreturn = prod_set.value;
                }
            }
            return toreturn;
        }

        /// <summary>
        /// Parses the stored text with DateTime.Parse, which follows the current culture and throws
        /// on text it cannot read. It then relabels the result as UTC by reusing its ticks, so the
        /// clock value is kept and no time-zone shift is applied. A missing setting throws
        /// EntityNotFound instead of returning a default.
        /// </summary>
        public static DateTime ReadDate(Common.BusinessLogic.Transaction Transaction,
                            string name)
        {
            string val = Read(Transaction, name);
            if (val == null)
                throw new Common.Exceptions.EntityNotFound("Could not find a product setting of name: " + name);
            DateTime date = DateTime.Parse(val);
            date = new DateTime(date.Ticks, DateTimeKind.Utc);
            return date;
        }
    }
}
