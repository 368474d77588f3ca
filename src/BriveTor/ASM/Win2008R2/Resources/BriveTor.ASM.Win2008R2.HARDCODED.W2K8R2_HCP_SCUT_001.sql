-- The shortcuts whose target is a drive letter path: shortcut and target.
SELECT s.[application_id], s.[shortcut], s.[target]
FROM [dbo].[msi_shortcut] s
WHERE s.[application_id] IN ({APP_IDS})
AND s.[target] LIKE '%[a-zA-Z]:\%'
ORDER BY s.[application_id], s.[shortcut]
