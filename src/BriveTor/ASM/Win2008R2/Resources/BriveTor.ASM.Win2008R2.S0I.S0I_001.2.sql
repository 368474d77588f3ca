-- The service files ({HASH_FILTER}) that show user interface ({API_CALLS}), which Session 0 isolation hides,
-- with the DLL and function they import.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(iff.[filename]), fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND af.[hash] IN ({HASH_FILTER})
AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id], mf.[long_filename]
