-- HCP_SCUT_003: shortcuts whose wkdir is a hard-coded path.
SELECT DISTINCT sc.[application_id], sc.[shortcut], sc.[wkdir]
FROM [dbo].[msi_shortcut] sc
WHERE sc.[application_id] IN ({APP_IDS})
  AND (sc.[wkdir] LIKE '%[A-Za-z]:\%' OR sc.[wkdir] LIKE '%\Program Files\%' OR sc.[wkdir] LIKE '%\WINDOWS\%' OR sc.[wkdir] LIKE '%\WINNT\%' OR sc.[wkdir] LIKE '%\Documents and Settings\%')
ORDER BY sc.[application_id]
