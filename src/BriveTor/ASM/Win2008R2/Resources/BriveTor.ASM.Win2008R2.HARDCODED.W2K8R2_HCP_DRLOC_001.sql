-- The directory searches (DrLocator) of the applications with a drive letter path: signature and path.
SELECT d.[application_id], d.[signature_], d.[path]
FROM [dbo].[msi_drlocator] d
WHERE d.[application_id] IN ({APP_IDS})
AND d.[path] LIKE '%[a-zA-Z]:\%'
ORDER BY d.[application_id], d.[signature_]
