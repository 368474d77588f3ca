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

            if (setting.Length > 0)
            {
                setting[0].Retrieve(tran);
                return setting[0];
            }

            return null;
        }
    }
}
