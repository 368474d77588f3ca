-- IS_001, first step: the hashes of the service and driver files ({API_CALLS}: they register a service control handler
-- or create a device) that are not Terminal Services aware (call none of {TS_API_CALLS}).
SELECT DISTINCT mf.[application_id], mf.[file_hash]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND fn.[name] IN ({API_CALLS})
  AND NOT EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] ts
                  INNER JOIN [dbo].[asm_function] tsf ON tsf.[function_id] = ts.[function_id]
                  WHERE ts.[fileinfo_id] = fi.[fileinfo_id] AND tsf.[name] IN ({TS_API_CALLS}))
ORDER BY mf.[application_id], mf.[file_hash]
