-- TGINA_002: files that export the GINA functions ({API_CALLS}): replacement GINA DLLs, which Terminal Services sessions load for every logon.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_export_function] exp ON exp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = exp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id], mf.[long_filename], fn.[name]
