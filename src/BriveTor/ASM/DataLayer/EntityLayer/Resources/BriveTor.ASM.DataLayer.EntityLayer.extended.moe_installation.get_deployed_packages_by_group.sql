-- The installations of the packages deployed to the groups <group_ids>, with their packages and the sources they were
-- imported from.
SELECT DISTINCT p.[package_id], p.[name] AS [package], p.[version], p.[source_path], p.[manufacturer], p.[source_type],
            i.[installation_id], i.[name] AS [installation], i.[command], i.[drive_letter], i.[flags], i.[sticky_application_id],
            i.[unique_name], i.[grouping_id], i.[target_users], i.[target_computers],
            CAST(ISNULL(i.[rationalization_state], 0) AS TINYINT) AS [rationalization_state],
            s.[name] AS [source], s.[instance], s.[version] AS [instance_version]
FROM        [dbo].[moe_group_installation] AS gi
INNER JOIN  [dbo].[moe_installation] AS i ON i.[installation_id] = gi.[installation_id]
INNER JOIN  [dbo].[moe_package] AS p ON p.[package_id] = i.[package_id]
LEFT JOIN   [dbo].[gen_entity] AS e ON e.[entity_id] = i.[entity_id]
LEFT JOIN   [dbo].[gen_entity_source] AS s ON s.[source_id] = e.[source_id]
WHERE       gi.[group_id] IN (<group_ids>) AND ISNULL(gi.[denied], 0) = 0
