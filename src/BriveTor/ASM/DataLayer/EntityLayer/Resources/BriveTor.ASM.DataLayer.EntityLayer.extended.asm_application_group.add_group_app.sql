EXEC [dbo].[asm_application_group_add_product_app] N'{PRODUCT_IDENTIFIER}', {APP_SID}
