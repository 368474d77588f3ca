/*
 * Finds a product's setting row. Rows are fetched by setting_id, Retrieve is called on each
 * candidate on the same transaction, and the first whose product_id matches is returned, or null
 * when none matches.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    using BriveTor.ASM.DataLayer.BaseLayer;

    public partial class prod_product_setting
    {
        public static prod_product_setting FindBySettingID(Transaction tran, int product_id, int setting_id)
        {
            prod_product_setting ps = new prod_product_setting();

            ClauseBuilder cb = new ClauseBuilder(ps);
            prod_product_setting[] setting = ps.LookupWhere(tran, cb.MakeClause("setting_id", "=", setting_id.ToString()));

            foreach (prod_product_setting s in setting)
            {
                s.Retrieve(tran);
                if (s.product_id == product_id)
                {
                    return s;
                }
            }

            return null;
        }
    }
}
