-- The files that initialise critical sections ({CREATE_APIS}) and enter them ({USE_APIS}).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ({CREATE_APIS})
AND EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] uiff
            INNER JOIN [dbo].[asm_function] ufn ON ufn.[function_id] = uiff.[function_id]
            WHERE uiff.[fileinfo_id] = af.[fileinfo_id] AND ufn.[name] IN ({USE_APIS}))
ORDER BY mf.[application_id], mf.[long_filename]
