-- CASPLGNOFF_003: registry keys that the package writes under the Office keys.
SELECT r.[application_id], r.[key], ISNULL(r.[value_resolved], r.[value]) AS [value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE '%Microsoft\Office\%'
ORDER BY r.[application_id], r.[key]
