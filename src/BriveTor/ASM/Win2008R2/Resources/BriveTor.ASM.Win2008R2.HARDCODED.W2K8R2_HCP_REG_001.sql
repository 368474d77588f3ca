-- The registry values the applications write with a drive letter path: entry, hive, key, name and value.
SELECT r.[application_id], r.[registry], CASE r.[root] WHEN 0 THEN 'HKEY_CLASSES_ROOT' WHEN 1 THEN 'HKEY_CURRENT_USER' WHEN 2 THEN 'HKEY_LOCAL_MACHINE' WHEN 3 THEN 'HKEY_USERS' ELSE 'HKEY_LOCAL_MACHINE' END, r.[key], r.[name], r.[value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
AND r.[value] LIKE '%[a-zA-Z]:\%'
ORDER BY r.[application_id], r.[key], r.[name]
