-- The files (by hash) of the applications that run as services or drivers ({API_CALLS}): Session 0 processes.
SELECT DISTINCT mf.[application_id], af.[hash]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id]
