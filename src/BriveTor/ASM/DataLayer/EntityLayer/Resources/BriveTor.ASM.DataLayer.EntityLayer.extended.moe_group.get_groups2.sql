-- The groups (of type @group_type, or all) with how many packages and applications target them.
SELECT      g.[name], g.[domain], g.[unique_name], t.[name] AS [type],
            (SELECT COUNT(DISTINCT i.[package_id]) FROM [dbo].[moe_group_installation] AS gi
             INNER JOIN [dbo].[moe_installation] AS i ON i.[installation_id] = gi.[installation_id]
             WHERE gi.[group_id] = g.[group_id] AND ISNULL(gi.[denied], 0) = 0) AS [packages],
            (SELECT COUNT(DISTINCT i.[sticky_application_id]) FROM [dbo].[moe_group_installation] AS gi
             INNER JOIN [dbo].[moe_installation] AS i ON i.[installation_id] = gi.[installation_id]
             WHERE gi.[group_id] = g.[group_id] AND ISNULL(gi.[denied], 0) = 0) AS [applications]
FROM        [dbo].[moe_group] AS g
INNER JOIN  [dbo].[moe_group_type] AS t ON t.[type_id] = g.[type_id]
WHERE       @group_type IS NULL OR t.[name] = @group_type
ORDER BY    g.[unique_name]
