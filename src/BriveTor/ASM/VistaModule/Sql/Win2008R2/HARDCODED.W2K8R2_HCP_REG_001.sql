-- HCP_REG_001: registry values with hard-coded paths.
SELECT DISTINCT r.[application_id], r.[registry], CAST(r.[root] AS varchar(4)), r.[key], r.[name], r.[value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND (r.[value] LIKE '%[A-Za-z]:\%' OR r.[value] LIKE '%\Program Files\%' OR r.[value] LIKE '%\WINDOWS\%' OR r.[value] LIKE '%\WINNT\%' OR r.[value] LIKE '%\Documents and Settings\%')
ORDER BY r.[application_id]
