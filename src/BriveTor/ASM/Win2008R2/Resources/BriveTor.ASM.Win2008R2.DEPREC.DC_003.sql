-- The files that call the functions a rule lists ({API_CALLS}): DC_003 (DirectX retained mode), NET_001, NET_002, SEH_002,
-- DRVSYS_001, ADSI_001, TSAWARE_001 and the Server 2003 module's RPC rules read this query.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id], mf.[long_filename]
