-- The control panel applets (.cpl) of the applications and the functions they call to change the machine, which need elevation under UAC.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('RegCreateKeyEx', 'RegCreateKeyExA', 'RegCreateKeyExW', 'RegSetValueEx', 'RegSetValueExA', 'RegSetValueExW', 'WritePrivateProfileString', 'WritePrivateProfileStringA', 'WritePrivateProfileStringW', 'CreateService', 'CreateServiceA', 'CreateServiceW', 'ChangeServiceConfig', 'ChangeServiceConfigA', 'ChangeServiceConfigW', 'SetupDiCallClassInstaller', 'SetupDiCallClassInstallerA', 'SetupDiCallClassInstallerW')
AND LOWER(mf.[long_filename]) LIKE '%.cpl'
ORDER BY mf.[application_id], mf.[long_filename]
