-- PERM_001: registry keys the applications secure with the LockPermissions table; the deprecated permissions do not apply
-- the same way on Windows Vista.
SELECT DISTINCT r.[application_id], r.[registry], r.[expanded_target_path], lp.[user] + ':' + CAST(ISNULL(lp.[permission], 0) AS varchar(12))
FROM [dbo].[msi_registry] r
INNER JOIN [dbo].[msi_lockpermissions] lp ON lp.[application_id] = r.[application_id] AND lp.[table] = 'Registry' AND lp.[lockobject] = r.[registry]
WHERE r.[application_id] IN ({APP_IDS})
ORDER BY r.[application_id]
