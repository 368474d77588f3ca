-- The shortcuts whose working folder is a drive letter path: shortcut and folder.
SELECT s.[application_id], s.[shortcut], s.[wkdir]
FROM [dbo].[msi_shortcut] s
WHERE s.[application_id] IN ({APP_IDS})
AND s.[wkdir] LIKE '%[a-zA-Z]:\%'
ORDER BY s.[application_id], s.[shortcut]
