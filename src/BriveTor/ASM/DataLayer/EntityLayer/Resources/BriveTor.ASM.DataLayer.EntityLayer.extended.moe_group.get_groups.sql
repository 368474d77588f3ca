-- The groups with their type, the source they were imported from and how many installations and applications target them.
SELECT      g.[group_id], g.[name], g.[domain], g.[unique_name], t.[name] AS [type], s.[name] AS [source], s.[instance],
            (SELECT COUNT(*) FROM [dbo].[moe_group_installation] AS gi WHERE gi.[group_id] = g.[group_id]) AS [installations],
            (SELECT COUNT(DISTINCT i.[sticky_application_id]) FROM [dbo].[moe_group_installation] AS gi
             INNER JOIN [dbo].[moe_installation] AS i ON i.[installation_id] = gi.[installation_id]
             WHERE gi.[group_id] = g.[group_id]) AS [applications]
FROM        [dbo].[moe_group] AS g
LEFT JOIN   [dbo].[moe_group_type] AS t ON t.[type_id] = g.[type_id]
LEFT JOIN   [dbo].[gen_entity] AS e ON e.[entity_id] = g.[entity_id]
LEFT JOIN   [dbo].[gen_entity_source] AS s ON s.[source_id] = e.[source_id]
ORDER BY    g.[unique_name]
