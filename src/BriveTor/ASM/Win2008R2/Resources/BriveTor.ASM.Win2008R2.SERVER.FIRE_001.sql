-- The files that open firewall ports or exceptions through the Internet Connection Firewall interfaces, which the Windows Firewall with Advanced Security replaces.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('NetFwAuthorizeApplication', 'NetFwAuthorizeApplicationA', 'NetFwAuthorizeApplicationW', 'NetFwOpenPort', 'NetFwOpenPortA', 'NetFwOpenPortW', 'INetFwMgr', 'INetFwMgrA', 'INetFwMgrW', 'HNetCfgOpenPort', 'HNetCfgOpenPortA', 'HNetCfgOpenPortW', 'DllGetClassObject', 'DllGetClassObjectA', 'DllGetClassObjectW')
AND LOWER(iff.[filename]) IN ('hnetcfg.dll', 'firewallapi.dll', 'icfupgd.dll')
ORDER BY mf.[application_id], mf.[long_filename]
