-- The groups of the type (under the parent the query names) that the user owns or that nobody owns.
SELECT      ag.[application_group_id], ag.[name], ag.[description], ag.[parent_id], ag.[application_group_type_id],
            ag.[primary_application_id], ag.[product_name], ag.[manufacturer], ag.[version], gu.[user_id],
            (SELECT COUNT(*) FROM [dbo].[asm_application_group_application] AS ga WHERE ga.[application_group_id] = ag.[application_group_id]) AS [numapps],
            (SELECT COUNT(*) FROM [dbo].[asm_application_group] AS c WHERE c.[parent_id] = ag.[application_group_id]) AS [numchildren]
FROM        [dbo].[asm_application_group] AS ag
LEFT JOIN   [dbo].[asm_application_group_user] AS gu ON gu.[application_group_id] = ag.[application_group_id]
WHERE       ag.[application_group_type_id] = {%GROUP_TYPE_ID%}
AND         (gu.[user_id] IS NULL OR gu.[user_id] = {%CALLING_USER_ID%}) {%PARENT_QUERY%}
ORDER BY    ag.[name]
