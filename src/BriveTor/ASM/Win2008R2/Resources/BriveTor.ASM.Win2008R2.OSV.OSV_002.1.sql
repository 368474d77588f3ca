-- The conditions of the applications' actions (install execute sequence) that test the operating system version:
-- table, condition, action and (no) key path.
SELECT s.[application_id], 'InstallExecuteSequence', s.[condition], s.[action], CAST(NULL AS NVARCHAR(512))
FROM [dbo].[msi_installexecutesequence] s
WHERE s.[application_id] IN ({APP_IDS})
AND (s.[condition] LIKE '%VersionNT%' OR s.[condition] LIKE '%Version9X%' OR s.[condition] LIKE '%WindowsBuild%' OR s.[condition] LIKE '%ServicePackLevel%')
ORDER BY s.[application_id], s.[action]
