-- The numeric (deprecated) registry permission strings the applications write, with the key they are written to.
SELECT DISTINCT r.[application_id], r.[registry], r.[expanded_target_path], r.[value_resolved]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
AND r.[value_resolved] IS NOT NULL
AND r.[value_resolved] NOT LIKE '%[^0-9 ,]%'
AND LOWER(r.[name]) LIKE '%permission%'
ORDER BY r.[application_id], r.[expanded_target_path]
