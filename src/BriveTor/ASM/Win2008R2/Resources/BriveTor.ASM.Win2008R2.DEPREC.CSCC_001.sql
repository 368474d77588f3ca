-- The files that enter critical sections ({USE_APIS}) which they never initialise themselves ({CREATE_APIS}).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ({USE_APIS})
AND NOT EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] ciff
                INNER JOIN [dbo].[asm_function] cfn ON cfn.[function_id] = ciff.[function_id]
                WHERE ciff.[fileinfo_id] = af.[fileinfo_id] AND cfn.[name] IN ({CREATE_APIS}))
ORDER BY mf.[application_id], mf.[long_filename]
