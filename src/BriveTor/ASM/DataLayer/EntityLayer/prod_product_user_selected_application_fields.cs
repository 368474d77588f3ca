namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Index of each prod_product_user_selected_application field in the parameters BindParams binds.
	/// </summary>
	public enum prod_product_user_selected_application_fields
	{
		/// <summary>
		/// These numbers must stay in step with the order BindParams binds the parameters in.
		/// </summary>
		prod_product_user_selected_application_id = 0,
		user_id = 1,
		application_id = 2,
		selection_id = 3
	}
}
