-- CASSTARTUP_001: files that the package starts at logon from the Run and RunOnce registry keys.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], mf.[target_path], r.[name] AS [type], ISNULL(r.[value_resolved], r.[value]) AS [path]
FROM [dbo].[msi_registry] r
INNER JOIN [dbo].[msi_file] mf ON mf.[application_id] = r.[application_id] AND ISNULL(r.[value_resolved], r.[value]) LIKE '%' + mf.[long_filename] + '%'
WHERE r.[application_id] IN ({APP_IDS}) AND (r.[key] LIKE '%\CurrentVersion\Run' OR r.[key] LIKE '%\CurrentVersion\RunOnce')
ORDER BY mf.[application_id], mf.[long_filename]
