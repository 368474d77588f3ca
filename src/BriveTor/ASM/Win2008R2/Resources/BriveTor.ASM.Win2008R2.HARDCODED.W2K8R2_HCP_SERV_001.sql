-- The services the applications install with a drive letter path in their arguments: name, description, type,
-- component and arguments.
SELECT s.[application_id], s.[name], s.[description], CAST(s.[servicetype] AS NVARCHAR(20)), s.[component_], s.[arguments]
FROM [dbo].[msi_serviceinstall] s
WHERE s.[application_id] IN ({APP_IDS})
AND s.[arguments] LIKE '%[a-zA-Z]:\%'
ORDER BY s.[application_id], s.[name]
