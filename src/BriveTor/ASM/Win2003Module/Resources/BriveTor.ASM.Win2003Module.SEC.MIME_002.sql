-- The MIME content types the applications register through the registry (MIME\Database\Content Type).
SELECT DISTINCT r.[application_id], SUBSTRING(r.[key], CHARINDEX('content type\', LOWER(r.[key])) + 13, 512)
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
AND LOWER(r.[key]) LIKE '%mime\database\content type\_%'
ORDER BY r.[application_id], 2
