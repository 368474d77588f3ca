-- The direct parent-child links between groups (whose child is of type @group_type, or all), by type and unique name.
SELECT      pt.[name] AS [parent_type], p.[unique_name] AS [parent_name], ct.[name] AS [child_type], c.[unique_name] AS [child_name]
FROM        [dbo].[moe_group_hierarchy] AS h
INNER JOIN  [dbo].[moe_group] AS p ON p.[group_id] = h.[group_id]
INNER JOIN  [dbo].[moe_group] AS c ON c.[group_id] = h.[member_group_id]
LEFT JOIN   [dbo].[moe_group_type] AS pt ON pt.[type_id] = p.[type_id]
LEFT JOIN   [dbo].[moe_group_type] AS ct ON ct.[type_id] = c.[type_id]
WHERE       h.[direct] = 1 AND (@group_type IS NULL OR ct.[name] = @group_type)
