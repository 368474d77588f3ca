-- The launch conditions of the applications: description and condition (the rule evaluates them for the server).
SELECT lc.[application_id], lc.[description], lc.[condition]
FROM [dbo].[msi_launchcondition] lc
WHERE lc.[application_id] IN ({APP_IDS})
ORDER BY lc.[application_id]
