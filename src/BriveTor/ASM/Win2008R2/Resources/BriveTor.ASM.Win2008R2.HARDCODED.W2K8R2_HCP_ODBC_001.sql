-- The ODBC data source attributes the applications set to a drive letter path: data source, attribute and value.
SELECT a.[application_id], a.[datasource_], a.[attribute], a.[value]
FROM [dbo].[msi_odbcsourceattribute] a
WHERE a.[application_id] IN ({APP_IDS})
AND a.[value] LIKE '%[a-zA-Z]:\%'
ORDER BY a.[application_id], a.[datasource_], a.[attribute]
