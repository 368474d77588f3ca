-- MIME_002: registry entries that write the MIME database or a content type directly.
SELECT DISTINCT r.[application_id], r.[registry], r.[key], r.[name]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND (r.[key] LIKE 'MIME\Database\%' OR r.[name] = 'Content Type')
ORDER BY r.[application_id]
