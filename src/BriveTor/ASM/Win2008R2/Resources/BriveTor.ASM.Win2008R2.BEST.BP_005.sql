-- The executables that do not ask for heap termination on corruption (HeapSetInformation), linked with a C runtime older than Visual C++ 2005.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (af.[pe_file] = 1 AND LOWER(mf.[long_filename]) LIKE '%.exe'
AND EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] ciff WHERE ciff.[fileinfo_id] = af.[fileinfo_id] AND LOWER(ciff.[filename]) IN ('msvcrt.dll', 'msvcrt20.dll', 'msvcrt40.dll', 'msvcr70.dll', 'msvcr71.dll'))
AND NOT EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] hiff INNER JOIN [dbo].[asm_function] hfn ON hfn.[function_id] = hiff.[function_id]
                WHERE hiff.[fileinfo_id] = af.[fileinfo_id] AND hfn.[name] = 'HeapSetInformation'))
ORDER BY mf.[application_id], mf.[long_filename]
