-- The applications {STICKY_APP_IDS} join the user's selection.
INSERT INTO [dbo].[prod_product_user_selected_application] ([user_id], [application_id], [selection_id])
SELECT {USER_ID}, s.[sticky_application_id], {SELECTION_ID}
FROM [dbo].[asm_sticky_application] AS s
WHERE s.[sticky_application_id] IN ({STICKY_APP_IDS})
AND NOT EXISTS (SELECT * FROM [dbo].[prod_product_user_selected_application] AS x
                WHERE x.[user_id] = {USER_ID} AND x.[selection_id] = {SELECTION_ID} AND x.[application_id] = s.[sticky_application_id])
