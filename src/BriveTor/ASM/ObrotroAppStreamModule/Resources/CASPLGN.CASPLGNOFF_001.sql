-- CASPLGNOFF_001: Office add-ins that the package registers (Office\<application>\Addins).
SELECT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value]) AS [value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE '%Microsoft\Office\%\Addins\%'
ORDER BY r.[application_id], r.[expanded_target_path]
