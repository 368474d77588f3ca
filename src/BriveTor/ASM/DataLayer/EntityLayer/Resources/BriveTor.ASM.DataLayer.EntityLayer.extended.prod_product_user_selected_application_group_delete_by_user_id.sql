DELETE FROM [dbo].[prod_product_user_selected_application_group] WHERE [user_id] = {USER_ID} AND [selection_id] = {SELECTION_ID}
