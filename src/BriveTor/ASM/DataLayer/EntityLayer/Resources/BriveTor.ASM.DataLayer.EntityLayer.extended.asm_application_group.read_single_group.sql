-- The group, with its owner and how many applications and child groups it has.
SELECT      g.[application_group_id], g.[name], g.[description], g.[parent_id], g.[application_group_type_id],
            g.[primary_application_id], g.[product_name], g.[manufacturer], g.[version], gu.[user_id],
            (SELECT COUNT(*) FROM [dbo].[asm_application_group_application] AS ga WHERE ga.[application_group_id] = g.[application_group_id]) AS [numapps],
            (SELECT COUNT(*) FROM [dbo].[asm_application_group] AS c WHERE c.[parent_id] = g.[application_group_id]) AS [numchildren]
FROM        [dbo].[asm_application_group] AS g
LEFT JOIN   [dbo].[asm_application_group_user] AS gu ON gu.[application_group_id] = g.[application_group_id]
WHERE       g.[application_group_id] = {%GROUP_ID%}
