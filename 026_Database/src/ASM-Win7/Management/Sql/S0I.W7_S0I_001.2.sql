-- S0I_001 (their windows): the calls of those files ({HASH_LIST}) that show windows or messages ({API_CALLS}), which the
-- user does not see from session 0.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(ifn.[filename]), fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND mf.[file_hash] IN ({HASH_LIST})
  AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id]
