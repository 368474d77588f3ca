-- The GINA replacement the applications register with Winlogon (GinaDLL).
SELECT r.[application_id], r.[name], r.[value], r.[expanded_target_path]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
AND (LOWER(r.[key]) LIKE '%\windows nt\currentversion\winlogon' AND LOWER(r.[name]) = 'ginadll')
ORDER BY r.[application_id], r.[key], r.[name]
