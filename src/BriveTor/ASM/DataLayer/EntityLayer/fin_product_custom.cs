/*
 * Adds equality lookups on fin_product that take their search values from the instance's own
 * fields and return every matching row as an array through LookupWhere.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    public partial class fin_product
    {
        public fin_product[] FindByNameManufacturerVersion(Transaction tr)
        {
            // All three values must be non-null; this tests the values themselves rather than
            // PropSet, so a field set to null through its property still fails.
            if (this.name == null || this.manufacturer == null || this.version_string == null)
            {
                throw new ArgumentException("Please fill in the name, manufacturer and version_string fields");
            }
            ClauseBuilder cb = new ClauseBuilder(this);

            return this.LookupWhere(tr,
                                    ClauseOperator.AND(cb.MakeClause("name", "=", this.name),
                                    cb.MakeClause("manufacturer", "=", this.manufacturer),
                                    cb.MakeClause("version_string", "=", this.version_string)));
        }
        public fin_product[] FindByName(Transaction tr)
        {
            // PropSet is true once the setter has run, even with a null name, so this check only
            // rejects a property that was never assigned.
            if (!PropSet("name"))
            {
                throw new ArgumentException("FindByName called without name property being set");
            }
            ClauseBuilder cb = new ClauseBuilder(this);
            return LookupWhere(tr, cb.MakeClause("name", "=", name));
        }

        public fin_product[] FindByID(Transaction tr)
        {
            if (!PropSet("product_id"))
            {
                throw new ArgumentException("FindByID called without product_id being set");
            }
            ClauseBuilder cb = new ClauseBuilder(this);
            return LookupWhere(tr, cb.MakeClause("product_id", "=", product_id));
        }
    }
}
