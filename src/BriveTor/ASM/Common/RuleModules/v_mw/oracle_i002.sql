-- oracle_i002: files that use the older Oracle client libraries (ora*.dll, sqora32.dll).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], LOWER(imp.[filename]) AS [uses_import]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND (LOWER(imp.[filename]) LIKE 'ora%.dll' AND LOWER(imp.[filename]) NOT LIKE 'oraclient%.dll' OR LOWER(imp.[filename]) = 'sqora32.dll')
ORDER BY mf.[application_id], mf.[long_filename]
