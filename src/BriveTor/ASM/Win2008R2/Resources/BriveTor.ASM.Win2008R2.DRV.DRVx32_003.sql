-- The 32 bit network drivers ({API_CALLS}), which do not load on the 64 bit server.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
INNER JOIN [dbo].[asm_pe_header] ph ON ph.[fileinfo_id] = af.[fileinfo_id] AND ph.[is64] = 0
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id], mf.[long_filename]
