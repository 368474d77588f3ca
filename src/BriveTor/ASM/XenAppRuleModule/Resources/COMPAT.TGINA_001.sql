-- TGINA_001: registry values that replace the logon GINA (GinaDLL under Winlogon).
SELECT r.[application_id], r.[name], ISNULL(r.[value_resolved], r.[value]) AS [value], r.[expanded_target_path]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[name] = 'GinaDLL' AND r.[key] LIKE '%\Winlogon'
ORDER BY r.[application_id], r.[expanded_target_path]
