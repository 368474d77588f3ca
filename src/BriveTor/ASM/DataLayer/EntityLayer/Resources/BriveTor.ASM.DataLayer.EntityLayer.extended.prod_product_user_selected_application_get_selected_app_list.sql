-- The applications (sticky ids) the user has in the selection, as a comma separated list.
SELECT ISNULL(STUFF((SELECT N',' + CAST(s.[application_id] AS NVARCHAR(16))
                     FROM [dbo].[prod_product_user_selected_application] AS s
                     WHERE s.[user_id] = {USER_ID} AND s.[selection_id] = {SELECTION_ID}
                     ORDER BY s.[application_id]
                     FOR XML PATH('')), 1, 1, N''), N'')
