-- The selection keeps only the applications {STICKY_APP_IDS}, and has all of them.
DELETE FROM [dbo].[prod_product_selected_application] WHERE [selection_id] = {SELECTION_ID} AND [application_id] NOT IN ({STICKY_APP_IDS})

INSERT INTO [dbo].[prod_product_selected_application] ([application_id], [selection_id])
SELECT s.[sticky_application_id], {SELECTION_ID}
FROM [dbo].[asm_sticky_application] AS s
WHERE s.[sticky_application_id] IN ({STICKY_APP_IDS})
AND NOT EXISTS (SELECT * FROM [dbo].[prod_product_selected_application] AS x
                WHERE x.[selection_id] = {SELECTION_ID} AND x.[application_id] = s.[sticky_application_id])
