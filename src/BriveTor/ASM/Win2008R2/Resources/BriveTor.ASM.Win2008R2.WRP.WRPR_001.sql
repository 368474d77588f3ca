-- The registry values the applications write under a key that Windows Resource Protection guards on the
-- image ({OS_ID}).
SELECT DISTINCT r.[application_id], r.[registry], r.[component_], r.[key], r.[name], r.[value]
FROM [dbo].[msi_registry] r
INNER JOIN [dbo].[snap_os_protected_root] pr ON pr.[os_id] = {OS_ID}
INNER JOIN [dbo].[snap_regroot] rr ON rr.[regroot_id] = pr.[regroot_id]
INNER JOIN [dbo].[snap_regkey] rk ON rk.[regkey_id] = pr.[regkey_id]
WHERE r.[application_id] IN ({APP_IDS})
AND rr.[root] = CASE r.[root] WHEN 0 THEN 'HKEY_CLASSES_ROOT' WHEN 1 THEN 'HKEY_CURRENT_USER' WHEN 2 THEN 'HKEY_LOCAL_MACHINE' WHEN 3 THEN 'HKEY_USERS' ELSE 'HKEY_LOCAL_MACHINE' END
AND (LOWER(r.[key]) = LOWER(rk.[path]) OR LOWER(r.[key]) LIKE LOWER(rk.[path]) + '\%')
AND r.[name] IS NOT NULL AND r.[name] NOT IN ('+', '-', '*')
ORDER BY r.[application_id], r.[key], r.[name]
