-- The files that export the GINA interface ({API_CALLS}): replacement GINA DLLs.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_export_function] eff ON eff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = eff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id], mf.[long_filename]
