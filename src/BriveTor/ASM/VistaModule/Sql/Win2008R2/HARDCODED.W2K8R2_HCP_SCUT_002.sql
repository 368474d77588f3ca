-- HCP_SCUT_002: shortcuts whose arguments is a hard-coded path.
SELECT DISTINCT sc.[application_id], sc.[shortcut], sc.[arguments]
FROM [dbo].[msi_shortcut] sc
WHERE sc.[application_id] IN ({APP_IDS})
  AND (sc.[arguments] LIKE '%[A-Za-z]:\%' OR sc.[arguments] LIKE '%\Program Files\%' OR sc.[arguments] LIKE '%\WINDOWS\%' OR sc.[arguments] LIKE '%\WINNT\%' OR sc.[arguments] LIKE '%\Documents and Settings\%')
ORDER BY sc.[application_id]
