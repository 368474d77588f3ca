-- S0I_001 (services): the files that register a service control handler or a device ({API_CALLS}): they run in session 0.
SELECT DISTINCT mf.[application_id], mf.[file_hash]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id]
