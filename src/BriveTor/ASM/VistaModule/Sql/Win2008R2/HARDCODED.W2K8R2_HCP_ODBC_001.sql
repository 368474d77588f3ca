-- HCP_ODBC_001: ODBC data source attributes with hard-coded paths.
SELECT DISTINCT a.[application_id], a.[datasource_], a.[attribute], a.[value]
FROM [dbo].[msi_odbcsourceattribute] a
WHERE a.[application_id] IN ({APP_IDS})
  AND (a.[value] LIKE '%[A-Za-z]:\%' OR a.[value] LIKE '%\Program Files\%' OR a.[value] LIKE '%\WINDOWS\%' OR a.[value] LIKE '%\WINNT\%' OR a.[value] LIKE '%\Documents and Settings\%')
ORDER BY a.[application_id]
