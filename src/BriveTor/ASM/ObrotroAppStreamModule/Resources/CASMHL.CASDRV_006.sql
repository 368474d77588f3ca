-- CASDRV_006: kernel-mode drivers (files that import the kernel, the HAL or NDIS), which cannot be streamed.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND LOWER(imp.[filename]) IN ('ntoskrnl.exe', 'hal.dll', 'ndis.sys', 'wdfldr.sys')
ORDER BY mf.[application_id], mf.[long_filename], fn.[name]
