-- HCP_PROP_001: properties set to hard-coded paths.
SELECT DISTINCT p.[application_id], p.[property], p.[value]
FROM [dbo].[msi_property] p
WHERE p.[application_id] IN ({APP_IDS})
  AND (p.[value] LIKE '%[A-Za-z]:\%' OR p.[value] LIKE '%\Program Files\%' OR p.[value] LIKE '%\WINDOWS\%' OR p.[value] LIKE '%\WINNT\%' OR p.[value] LIKE '%\Documents and Settings\%')
ORDER BY 1
