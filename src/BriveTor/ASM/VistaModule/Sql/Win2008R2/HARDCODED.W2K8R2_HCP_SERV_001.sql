-- HCP_SERV_001: services installed with hard-coded paths in their arguments.
SELECT DISTINCT si.[application_id], si.[name], si.[description], CAST(si.[servicetype] AS varchar(12)), si.[component_], si.[arguments]
FROM [dbo].[msi_serviceinstall] si
WHERE si.[application_id] IN ({APP_IDS})
  AND (si.[arguments] LIKE '%[A-Za-z]:\%' OR si.[arguments] LIKE '%\Program Files\%' OR si.[arguments] LIKE '%\WINDOWS\%' OR si.[arguments] LIKE '%\WINNT\%' OR si.[arguments] LIKE '%\Documents and Settings\%')
ORDER BY si.[application_id]
