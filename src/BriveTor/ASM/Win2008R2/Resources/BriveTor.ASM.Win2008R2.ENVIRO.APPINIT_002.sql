-- The AppInit_DLLs values the applications set while LoadAppInit_DLLs is off on the image ({OS_ID}): key and value.
SELECT DISTINCT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value])
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
AND LOWER(r.[key]) LIKE '%\windows nt\currentversion\windows' AND LOWER(r.[name]) = 'appinit_dlls'
AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_regroot_regkey_regvalue] rv
                INNER JOIN [dbo].[snap_regvalue] v ON v.[regvalue_id] = rv.[regvalue_id]
                INNER JOIN [dbo].[snap_regkey] k ON k.[regkey_id] = rv.[regkey_id]
                WHERE rv.[os_id] = {OS_ID} AND LOWER(v.[value]) = 'loadappinit_dlls' AND rv.[data] = '1'
                AND LOWER(k.[path]) LIKE '%\windows nt\currentversion\windows')
ORDER BY r.[application_id]
