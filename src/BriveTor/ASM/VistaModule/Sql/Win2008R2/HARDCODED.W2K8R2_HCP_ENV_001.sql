-- HCP_ENV_001: environment variables the applications set to hard-coded paths.
SELECT DISTINCT e.[application_id], e.[name], e.[value], e.[value]
FROM [dbo].[msi_environment] e
WHERE e.[application_id] IN ({APP_IDS})
  AND (e.[value] LIKE '%[A-Za-z]:\%' OR e.[value] LIKE '%\Program Files\%' OR e.[value] LIKE '%\WINDOWS\%' OR e.[value] LIKE '%\WINNT\%' OR e.[value] LIKE '%\Documents and Settings\%')
ORDER BY 1
