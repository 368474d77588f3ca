-- The environment variables the applications set to a drive letter path: entry, component, name and value.
SELECT e.[application_id], e.[environment], e.[component_], e.[name], e.[value]
FROM [dbo].[msi_environment] e
WHERE e.[application_id] IN ({APP_IDS})
AND e.[value] LIKE '%[a-zA-Z]:\%'
ORDER BY e.[application_id], e.[name]
