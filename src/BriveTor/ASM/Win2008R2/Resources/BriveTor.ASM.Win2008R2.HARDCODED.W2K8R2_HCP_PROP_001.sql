-- The properties of the applications whose value is a drive letter path: property and value.
SELECT p.[application_id], p.[property], p.[value]
FROM [dbo].[msi_property] p
WHERE p.[application_id] IN ({APP_IDS})
AND p.[value] LIKE '%[a-zA-Z]:\%'
ORDER BY p.[application_id], p.[property]
