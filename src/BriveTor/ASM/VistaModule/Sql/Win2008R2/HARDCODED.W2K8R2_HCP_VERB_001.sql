-- HCP_VERB_001: verbs registered for file extensions with hard-coded paths in their command or arguments.
SELECT DISTINCT v.[application_id], v.[extension_], v.[verb], v.[command], v.[argument]
FROM [dbo].[msi_verb] v
WHERE v.[application_id] IN ({APP_IDS})
  AND ((v.[command] LIKE '%[A-Za-z]:\%' OR v.[command] LIKE '%\Program Files\%' OR v.[command] LIKE '%\WINDOWS\%' OR v.[command] LIKE '%\WINNT\%' OR v.[command] LIKE '%\Documents and Settings\%') OR (v.[argument] LIKE '%[A-Za-z]:\%' OR v.[argument] LIKE '%\Program Files\%' OR v.[argument] LIKE '%\WINDOWS\%' OR v.[argument] LIKE '%\WINNT\%' OR v.[argument] LIKE '%\Documents and Settings\%'))
ORDER BY v.[application_id]
