-- IS_001, second step: those service files ({HASH_FILTER}) that create windows or show messages ({API_CALLS}): interactive
-- services, whose windows the sessions of a Terminal Server never see.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], imp.[filename] AS [import], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND mf.[file_hash] IN ({HASH_FILTER}) AND fn.[name] IN ({API_CALLS})
  AND NOT EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] ts
                  INNER JOIN [dbo].[asm_function] tsf ON tsf.[function_id] = ts.[function_id]
                  WHERE ts.[fileinfo_id] = fi.[fileinfo_id] AND tsf.[name] IN ({TS_API_CALLS}))
ORDER BY mf.[application_id], mf.[long_filename], fn.[name]
