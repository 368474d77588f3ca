namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Index of each prod_product_user_selected_moe_item field in the parameters BindParams binds.
	/// </summary>
	public enum prod_product_user_selected_moe_item_fields
	{
		/// <summary>
		/// These numbers must stay in step with the order BindParams binds the parameters in.
		/// </summary>
		id = 0,
		user_id = 1,
		type_id = 2,
		item_id = 3
	}
}
