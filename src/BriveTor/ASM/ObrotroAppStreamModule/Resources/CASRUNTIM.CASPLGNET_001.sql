-- CASPLGNET_001: files that need the .NET Framework (import mscoree.dll).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], LOWER(imp.[filename]) AS [dll]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND LOWER(imp.[filename]) = 'mscoree.dll'
ORDER BY mf.[application_id], mf.[long_filename]
