-- CAS_WIN_NAME_001: files that read the computer's name, which in a streamed session is that of the client.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND fn.[name] IN ('GetComputerName', 'GetComputerNameA', 'GetComputerNameW', 'GetComputerNameEx', 'GetComputerNameExA', 'GetComputerNameExW')
ORDER BY mf.[application_id], mf.[long_filename], fn.[name]
