-- WRPR_002: registry keys the applications create or replace that Windows Resource Protection guards on the image ({OS_ID}).
SELECT DISTINCT r.[application_id], r.[registry], r.[component_], CASE r.[root] WHEN 0 THEN 'HKEY_CLASSES_ROOT' WHEN 1 THEN 'HKEY_CURRENT_USER' WHEN 2 THEN 'HKEY_LOCAL_MACHINE' WHEN 3 THEN 'HKEY_USERS' ELSE 'HKEY_LOCAL_MACHINE' END, 'key', r.[key], r.[name]
FROM [dbo].[msi_registry] r
INNER JOIN (SELECT LOWER(rr.[root] + '\' + rk.[path]) AS [os_key]
    FROM [dbo].[snap_os_protected_root] pr
    INNER JOIN [dbo].[snap_regroot] rr ON rr.[regroot_id] = pr.[regroot_id]
    INNER JOIN [dbo].[snap_regkey] rk ON rk.[regkey_id] = pr.[regkey_id]
    WHERE pr.[os_id] = {OS_ID}) pk ON LOWER(CASE r.[root] WHEN 0 THEN 'HKEY_CLASSES_ROOT' WHEN 1 THEN 'HKEY_CURRENT_USER' WHEN 2 THEN 'HKEY_LOCAL_MACHINE' WHEN 3 THEN 'HKEY_USERS' ELSE 'HKEY_LOCAL_MACHINE' END + '\' + r.[key]) = pk.[os_key]
WHERE r.[application_id] IN ({APP_IDS})
ORDER BY r.[application_id]
