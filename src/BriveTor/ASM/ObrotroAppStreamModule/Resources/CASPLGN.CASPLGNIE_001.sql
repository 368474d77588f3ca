-- CASPLGNIE_001: Internet Explorer browser helper objects that the package registers.
SELECT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value]) AS [value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE '%\Browser Helper Objects\%'
ORDER BY r.[application_id], r.[expanded_target_path]
