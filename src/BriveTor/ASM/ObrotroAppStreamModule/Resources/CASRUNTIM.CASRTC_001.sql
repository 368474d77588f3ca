-- CASRTC_001: files that need the Microsoft C/C++ runtime.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], LOWER(imp.[filename]) AS [dll]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND (LOWER(imp.[filename]) LIKE 'msvcr%.dll' OR LOWER(imp.[filename]) LIKE 'msvcp%.dll')
ORDER BY mf.[application_id], mf.[long_filename]
