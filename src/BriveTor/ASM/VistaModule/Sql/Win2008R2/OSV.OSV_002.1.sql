-- OSV_002 (sequences): actions whose condition tests the Windows version.
SELECT s.[application_id], s.[table], s.[condition], s.[action], NULL
FROM (
    SELECT [application_id], 'InstallExecuteSequence' AS [table], [condition], [action] FROM [dbo].[msi_installexecutesequence]
    UNION ALL
    SELECT [application_id], 'InstallUISequence', [condition], [action] FROM [dbo].[msi_installuisequence]
) s
WHERE s.[application_id] IN ({APP_IDS})
  AND (s.[condition] LIKE '%VersionNT%' OR s.[condition] LIKE '%Version9X%' OR s.[condition] LIKE '%WindowsBuild%')
ORDER BY s.[application_id]
