-- The user's selection becomes all the applications held.
DELETE FROM [dbo].[prod_product_user_selected_application] WHERE [user_id] = {USER_ID} AND [selection_id] = {SELECTION_ID}

INSERT INTO [dbo].[prod_product_user_selected_application] ([user_id], [application_id], [selection_id])
SELECT {USER_ID}, s.[sticky_application_id], {SELECTION_ID}
FROM [dbo].[asm_sticky_application] AS s
WHERE s.[application_id] IS NOT NULL
