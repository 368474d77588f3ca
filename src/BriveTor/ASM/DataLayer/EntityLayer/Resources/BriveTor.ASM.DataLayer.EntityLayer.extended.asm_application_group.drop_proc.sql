IF OBJECT_ID(N'[dbo].[asm_application_group_add_product_app]', N'P') IS NOT NULL
    DROP PROCEDURE [dbo].[asm_application_group_add_product_app]
