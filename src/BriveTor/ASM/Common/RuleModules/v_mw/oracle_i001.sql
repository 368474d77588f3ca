-- oracle_i001: files that use the Oracle Call Interface (oci.dll, oraclient*.dll).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], LOWER(imp.[filename]) AS [uses_import]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND (LOWER(imp.[filename]) = 'oci.dll' OR LOWER(imp.[filename]) LIKE 'oraclient%.dll')
ORDER BY mf.[application_id], mf.[long_filename]
