-- HCP_CA_001: custom actions whose target or source names a hard-coded path.
SELECT DISTINCT ca.[application_id], ca.[action], ca.[target], ca.[source]
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
  AND ((ca.[target] LIKE '%[A-Za-z]:\%' OR ca.[target] LIKE '%\Program Files\%' OR ca.[target] LIKE '%\WINDOWS\%' OR ca.[target] LIKE '%\WINNT\%' OR ca.[target] LIKE '%\Documents and Settings\%') OR (ca.[source] LIKE '%[A-Za-z]:\%' OR ca.[source] LIKE '%\Program Files\%' OR ca.[source] LIKE '%\WINDOWS\%' OR ca.[source] LIKE '%\WINNT\%' OR ca.[source] LIKE '%\Documents and Settings\%'))
ORDER BY ca.[application_id]
