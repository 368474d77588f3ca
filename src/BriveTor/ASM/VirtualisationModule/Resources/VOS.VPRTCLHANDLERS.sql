-- VPRTCLHANDLERS_001: URL protocol handlers that the package registers (a class key with a URL Protocol value), which
-- App-V publishes only when told to.
SELECT r.[application_id], r.[expanded_target_path] AS [registry_key], r.[key] AS [service_name], 'Registry' AS [MSI_Table]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[name] = 'URL Protocol'
ORDER BY r.[application_id], r.[key]
