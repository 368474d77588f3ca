-- OSV_001: launch conditions that test the Windows version (the rule evaluates them for the target Windows).
SELECT lc.[application_id], lc.[description], lc.[condition]
FROM [dbo].[msi_launchcondition] lc
WHERE lc.[application_id] IN ({APP_IDS})
  AND (lc.[condition] LIKE '%VersionNT%' OR lc.[condition] LIKE '%Version9X%' OR lc.[condition] LIKE '%WindowsBuild%' OR lc.[condition] LIKE '%ServicePackLevel%')
ORDER BY lc.[application_id]
