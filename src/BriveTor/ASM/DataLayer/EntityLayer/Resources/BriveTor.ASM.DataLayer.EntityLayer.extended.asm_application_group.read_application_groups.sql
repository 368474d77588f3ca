-- The groups of the type that hold the application and that the user owns or that nobody owns.
SELECT      ag.[application_group_id], ag.[name], ag.[description], ag.[parent_id], ag.[application_group_type_id],
            ag.[primary_application_id], ag.[product_name], ag.[manufacturer], ag.[version], gu.[user_id],
            (SELECT COUNT(*) FROM [dbo].[asm_application_group_application] AS ga WHERE ga.[application_group_id] = ag.[application_group_id]) AS [numapps],
            (SELECT COUNT(*) FROM [dbo].[asm_application_group] AS c WHERE c.[parent_id] = ag.[application_group_id]) AS [numchildren]
FROM        [dbo].[asm_application_group] AS ag
INNER JOIN  [dbo].[asm_application_group_application] AS aga ON aga.[application_group_id] = ag.[application_group_id]
LEFT JOIN   [dbo].[asm_application_group_user] AS gu ON gu.[application_group_id] = ag.[application_group_id]
WHERE       ag.[application_group_type_id] = {%GROUP_TYPE_ID%} AND aga.[sticky_application_id] = {%STICKY_APP_ID%}
AND         (gu.[user_id] IS NULL OR gu.[user_id] = {%CALLING_USER_ID%})
ORDER BY    ag.[name]
