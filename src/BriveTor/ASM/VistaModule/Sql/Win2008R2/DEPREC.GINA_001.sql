-- GINA_001: registry values that install a GINA (Winlogon GinaDLL): Windows Vista replaced GINAs with credential providers.
SELECT DISTINCT r.[application_id], r.[name], r.[value], r.[expanded_target_path]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND r.[key] LIKE '%Microsoft\Windows NT\CurrentVersion\Winlogon' AND r.[name] = 'GinaDLL'
ORDER BY r.[application_id]
