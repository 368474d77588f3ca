-- The verbs the applications register whose command or argument holds a drive letter path: extension, verb,
-- command and argument.
SELECT v.[application_id], v.[extension_], v.[verb], v.[command], v.[argument]
FROM [dbo].[msi_verb] v
WHERE v.[application_id] IN ({APP_IDS})
AND (v.[command] LIKE '%[a-zA-Z]:\%' OR v.[argument] LIKE '%[a-zA-Z]:\%')
ORDER BY v.[application_id], v.[extension_], v.[verb]
