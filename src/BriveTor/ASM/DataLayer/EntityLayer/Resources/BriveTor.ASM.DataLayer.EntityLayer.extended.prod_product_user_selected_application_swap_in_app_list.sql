-- The user's selection becomes the applications {STICKY_APP_IDS}.
DELETE FROM [dbo].[prod_product_user_selected_application] WHERE [user_id] = {USER_ID} AND [selection_id] = {SELECTION_ID}

INSERT INTO [dbo].[prod_product_user_selected_application] ([user_id], [application_id], [selection_id])
SELECT {USER_ID}, s.[sticky_application_id], {SELECTION_ID}
FROM [dbo].[asm_sticky_application] AS s
WHERE s.[sticky_application_id] IN ({STICKY_APP_IDS})
