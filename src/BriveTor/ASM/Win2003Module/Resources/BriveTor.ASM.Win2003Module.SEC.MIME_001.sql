-- The MIME content types the applications register (MIME table), which IIS 6 serves only when they are registered.
SELECT DISTINCT m.[application_id], m.[contenttype]
FROM [dbo].[msi_mime] m
WHERE m.[application_id] IN ({APP_IDS})
ORDER BY m.[application_id], m.[contenttype]
