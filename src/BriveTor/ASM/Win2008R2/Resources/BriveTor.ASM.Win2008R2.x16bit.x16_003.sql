-- The 16 bit libraries and drivers the applications register for the WOW (16 bit) subsystem: key and value.
SELECT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value])
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
AND (LOWER(r.[key]) LIKE '%\control\wow%' OR LOWER(r.[key]) LIKE '%\windows nt\currentversion\wow%' OR LOWER(ISNULL(r.[value_resolved], r.[value])) LIKE '%.drv' OR LOWER(ISNULL(r.[value_resolved], r.[value])) LIKE '%.386')
ORDER BY r.[application_id], r.[key], r.[name]
