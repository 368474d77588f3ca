-- CASCOMPLUS_002: COM+ catalog entries that the package writes to the registry (COM3), with the file they name.
SELECT r.[application_id], r.[key] AS [complus], c.[target_path], ISNULL(r.[value_resolved], r.[value]) AS [candidate],
       r.[expanded_target_path] AS [registry_key], mf.[long_filename] AS [filename]
FROM [dbo].[msi_registry] r
LEFT JOIN [dbo].[msi_component] c ON c.[application_id] = r.[application_id] AND c.[component] = r.[component_]
LEFT JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE '%Microsoft\COM3%'
ORDER BY r.[application_id], r.[key]
