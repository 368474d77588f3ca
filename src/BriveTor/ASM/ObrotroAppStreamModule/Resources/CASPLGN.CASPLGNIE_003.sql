-- CASPLGNIE_003: Internet Explorer plug-ins and extensions that the package registers.
SELECT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value]) AS [value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND (r.[key] LIKE '%\Internet Explorer\Extensions\%' OR r.[key] LIKE '%\Internet Explorer\Plugins\%')
ORDER BY r.[application_id], r.[expanded_target_path]
