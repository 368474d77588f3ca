-- CASSHLXTN_001: shell extensions that the package registers (shellex handlers, approved shell extensions), which Explorer loads outside the streaming profile.
SELECT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value]) AS [value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND (r.[key] LIKE '%\shellex\%' OR r.[key] LIKE '%Shell Extensions\Approved%')
ORDER BY r.[application_id], r.[expanded_target_path]
