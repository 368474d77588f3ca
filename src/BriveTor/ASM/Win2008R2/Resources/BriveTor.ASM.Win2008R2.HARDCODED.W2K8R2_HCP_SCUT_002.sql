-- The shortcuts whose arguments hold a drive letter path: shortcut and arguments.
SELECT s.[application_id], s.[shortcut], s.[arguments]
FROM [dbo].[msi_shortcut] s
WHERE s.[application_id] IN ({APP_IDS})
AND s.[arguments] LIKE '%[a-zA-Z]:\%'
ORDER BY s.[application_id], s.[shortcut]
