-- OSV_002 (components): components whose condition tests the Windows version, by key path.
SELECT c.[application_id], 'Component', c.[condition], c.[component], c.[keypath]
FROM [dbo].[msi_component] c
WHERE c.[application_id] IN ({APP_IDS})
  AND (c.[condition] LIKE '%VersionNT%' OR c.[condition] LIKE '%Version9X%' OR c.[condition] LIKE '%WindowsBuild%')
ORDER BY c.[application_id], c.[keypath]
