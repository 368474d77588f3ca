-- TPERM_002: the permissions that the package sets on registry keys (LockPermissions of the Registry table).
SELECT lp.[application_id], ISNULL(r.[expanded_target_path], lp.[lockobject]) AS [object], lp.[table], lp.[domain], lp.[user], lp.[permission]
FROM [dbo].[msi_lockpermissions] lp
LEFT JOIN [dbo].[msi_registry] r ON r.[application_id] = lp.[application_id] AND r.[registry] = lp.[lockobject]
WHERE lp.[application_id] IN ({APP_IDS}) AND lp.[table] = 'Registry'
ORDER BY lp.[application_id], lp.[lockobject]
