-- The user mode driver (UMDF) files ({APP_FILTER}) that show user interface ({API_CALLS}) from Session 0.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ({API_CALLS})
AND LOWER(mf.[long_filename]) IN (SELECT LOWER(x.[long_filename]) FROM [dbo].[msi_file] x WHERE x.[application_id] = mf.[application_id] AND x.[long_filename] IN ({APP_FILTER}))
ORDER BY mf.[application_id], mf.[long_filename]
