-- CASDRV_007: files that install device drivers (SetupDi and driver installation APIs), which needs administrative rights on the client.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND fn.[name] IN ('UpdateDriverForPlugAndPlayDevices', 'UpdateDriverForPlugAndPlayDevicesA', 'UpdateDriverForPlugAndPlayDevicesW', 'DiInstallDriver', 'DiInstallDriverA', 'DiInstallDriverW', 'SetupCopyOEMInf', 'SetupCopyOEMInfA', 'SetupCopyOEMInfW', 'SetupDiCallClassInstaller', 'SetupDiInstallDevice', 'SetupDiCreateDeviceInfo', 'SetupDiCreateDeviceInfoA', 'SetupDiCreateDeviceInfoW')
ORDER BY mf.[application_id], mf.[long_filename], fn.[name]
