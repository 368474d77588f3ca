-- The lock permissions (LockPermissions) of the applications: object, table, user and the key or folder they lock.
SELECT lp.[application_id], lp.[lockobject], lp.[table], ISNULL(lp.[domain] + '\', '') + lp.[user],
       COALESCE(r.[expanded_target_path], d.[target_path], mf.[target_path] + '\' + mf.[long_filename], lp.[lockobject])
FROM [dbo].[msi_lockpermissions] lp
LEFT OUTER JOIN [dbo].[msi_registry] r ON lp.[table] = 'Registry' AND r.[application_id] = lp.[application_id] AND r.[registry] = lp.[lockobject]
LEFT OUTER JOIN [dbo].[msi_directory] d ON lp.[table] = 'CreateFolder' AND d.[application_id] = lp.[application_id] AND d.[directory] = lp.[lockobject]
LEFT OUTER JOIN [dbo].[msi_file] mf ON lp.[table] = 'File' AND mf.[application_id] = lp.[application_id] AND mf.[file] = lp.[lockobject]
WHERE lp.[application_id] IN ({APP_IDS})
ORDER BY lp.[application_id], lp.[table], lp.[lockobject]
