-- DRV_003: driver files (.sys) the applications install that export a function another application's driver exports too:
-- two drivers of one interface.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], mf.[file_hash], fn.[name], other.[file_hash]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_export_function] ef ON ef.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ef.[function_id]
INNER JOIN [dbo].[asm_fileinfo_export_function] oef ON oef.[function_id] = ef.[function_id] AND oef.[fileinfo_id] <> ef.[fileinfo_id]
INNER JOIN [dbo].[asm_fileinfo] ofi ON ofi.[fileinfo_id] = oef.[fileinfo_id]
INNER JOIN [dbo].[msi_file] other ON other.[file_hash] = ofi.[hash] AND other.[application_id] <> mf.[application_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) LIKE '%.sys'
  AND LOWER(other.[long_filename]) LIKE '%.sys'
ORDER BY mf.[application_id]
