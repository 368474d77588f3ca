-- CASDRV_008: driver and service registrations that the package writes (HKLM\SYSTEM\CurrentControlSet\Services).
SELECT r.[application_id], r.[name], ISNULL(r.[value_resolved], r.[value]) AS [value], r.[expanded_target_path]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE 'SYSTEM\CurrentControlSet\Services\%'
ORDER BY r.[application_id], r.[expanded_target_path]
