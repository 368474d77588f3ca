-- The installations of the packages deployed (those of the applications the filter names, or all), with their packages
-- and the sources they were imported from.
SELECT      p.[package_id], p.[name] AS [package], p.[version], p.[source_path], p.[manufacturer], p.[source_type],
            [moe_installation].[installation_id], [moe_installation].[name] AS [installation], [moe_installation].[command],
            [moe_installation].[drive_letter], [moe_installation].[flags], [moe_installation].[sticky_application_id],
            [moe_installation].[unique_name], [moe_installation].[grouping_id], [moe_installation].[target_users],
            [moe_installation].[target_computers], CAST(ISNULL([moe_installation].[rationalization_state], 0) AS TINYINT) AS [rationalization_state],
            s.[name] AS [source], s.[instance], s.[version] AS [instance_version]
FROM        [dbo].[moe_installation]
INNER JOIN  [dbo].[moe_package] AS p ON p.[package_id] = [moe_installation].[package_id]
LEFT JOIN   [dbo].[gen_entity] AS e ON e.[entity_id] = [moe_installation].[entity_id]
LEFT JOIN   [dbo].[gen_entity_source] AS s ON s.[source_id] = e.[source_id]
WHERE       {STICKY_APP_ID_FILTER}
ORDER BY    p.[name], [moe_installation].[name]
