-- The files that call the functions a rule lists ({API_CALLS}): NET_001 (the IP helper buffer functions that Windows Vista
-- removed), NET_002, SEH_002, DC_003, GINA_002 and the XP module's RPC rules read this query.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id]
