-- TPERM_001: the permissions that the package sets on files and folders (LockPermissions of the File and CreateFolder tables).
SELECT lp.[application_id], ISNULL(mf.[target_path] + '\' + mf.[long_filename], d.[target_path]) AS [object], lp.[table], lp.[domain], lp.[user], lp.[permission]
FROM [dbo].[msi_lockpermissions] lp
LEFT JOIN [dbo].[msi_file] mf ON lp.[table] = 'File' AND mf.[application_id] = lp.[application_id] AND mf.[file] = lp.[lockobject]
LEFT JOIN [dbo].[msi_directory] d ON lp.[table] = 'CreateFolder' AND d.[application_id] = lp.[application_id] AND d.[directory] = lp.[lockobject]
WHERE lp.[application_id] IN ({APP_IDS}) AND lp.[table] IN ('File', 'CreateFolder')
ORDER BY lp.[application_id], lp.[table], lp.[lockobject]
