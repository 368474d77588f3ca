-- CASPLGNOFF_002: the files and folders of the Office add-ins that the package registers (their Manifest and Path values).
SELECT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value]) AS [value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE '%Microsoft\Office\%' AND r.[name] IN ('Manifest', 'Path', 'FriendlyName')
ORDER BY r.[application_id], r.[expanded_target_path]
