-- HCP_SCUT_001: shortcuts whose target is a hard-coded path.
SELECT DISTINCT sc.[application_id], sc.[shortcut], sc.[target]
FROM [dbo].[msi_shortcut] sc
WHERE sc.[application_id] IN ({APP_IDS})
  AND (sc.[target] LIKE '%[A-Za-z]:\%' OR sc.[target] LIKE '%\Program Files\%' OR sc.[target] LIKE '%\WINDOWS\%' OR sc.[target] LIKE '%\WINNT\%' OR sc.[target] LIKE '%\Documents and Settings\%')
ORDER BY sc.[application_id]
