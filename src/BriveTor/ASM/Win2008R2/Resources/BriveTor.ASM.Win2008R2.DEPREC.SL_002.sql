-- The Safer (software restriction) policy keys the applications write.
SELECT r.[application_id], r.[expanded_target_path], r.[value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
AND (LOWER(r.[key]) LIKE '%\policies\microsoft\windows\safer\%')
ORDER BY r.[application_id], r.[key], r.[name]
