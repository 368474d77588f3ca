-- BP_003: the objects the applications lock with the LockPermissions table, with the table and user, and the object's path.
SELECT DISTINCT lp.[application_id], lp.[lockobject], lp.[table], lp.[user],
    COALESCE(d.[target_path], mf.[target_path] + '\' + mf.[long_filename], r.[expanded_target_path])
FROM [dbo].[msi_lockpermissions] lp
LEFT OUTER JOIN [dbo].[msi_directory] d ON lp.[table] = 'CreateFolder' AND d.[application_id] = lp.[application_id] AND d.[directory] = lp.[lockobject]
LEFT OUTER JOIN [dbo].[msi_file] mf ON lp.[table] = 'File' AND mf.[application_id] = lp.[application_id] AND mf.[file] = lp.[lockobject]
LEFT OUTER JOIN [dbo].[msi_registry] r ON lp.[table] = 'Registry' AND r.[application_id] = lp.[application_id] AND r.[registry] = lp.[lockobject]
WHERE lp.[application_id] IN ({APP_IDS})
ORDER BY lp.[application_id]
