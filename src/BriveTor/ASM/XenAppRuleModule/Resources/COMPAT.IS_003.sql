-- IS_003: the files of user-mode (UMDF) drivers ({FILE_FILTER}, from their INF files) that call window and message APIs ({API_CALLS}).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND LOWER(mf.[long_filename]) IN ({FILE_FILTER}) AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id], mf.[long_filename], fn.[name]
