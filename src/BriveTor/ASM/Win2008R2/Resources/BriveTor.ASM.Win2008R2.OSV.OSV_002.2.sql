-- The component conditions of the applications that test the operating system version: table, condition,
-- component and key path.
SELECT c.[application_id], 'Component', c.[condition], c.[component], c.[keypath]
FROM [dbo].[msi_component] c
WHERE c.[application_id] IN ({APP_IDS})
AND (c.[condition] LIKE '%VersionNT%' OR c.[condition] LIKE '%Version9X%' OR c.[condition] LIKE '%WindowsBuild%' OR c.[condition] LIKE '%ServicePackLevel%')
ORDER BY c.[application_id], c.[component]
