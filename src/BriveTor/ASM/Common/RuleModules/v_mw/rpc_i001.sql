-- rpc_i001: files that make remote procedure calls (rpcrt4.dll binding functions).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], LOWER(imp.[filename]) AS [uses_import]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND LOWER(imp.[filename]) = 'rpcrt4.dll' AND EXISTS (SELECT 1 FROM [dbo].[asm_function] fn WHERE fn.[function_id] = imp.[function_id] AND fn.[name] LIKE 'RpcBinding%')
ORDER BY mf.[application_id], mf.[long_filename]
