-- The unique names of the groups the group (of the type given) is a direct member of.
SELECT      p.[unique_name]
FROM        [dbo].[moe_group] AS g
INNER JOIN  [dbo].[moe_group_type] AS t ON t.[type_id] = g.[type_id]
INNER JOIN  [dbo].[moe_group_hierarchy] AS h ON h.[member_group_id] = g.[group_id] AND h.[direct] = 1
INNER JOIN  [dbo].[moe_group] AS p ON p.[group_id] = h.[group_id]
WHERE       g.[unique_name] = @group_unique_name AND t.[name] = @group_type AND p.[unique_name] IS NOT NULL
