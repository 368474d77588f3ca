-- VDEPNX_001: files that load ATL 3.0/7.0 (atl.dll, atl70.dll), whose window thunks run from data pages and stop under DEP (NX).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], ifn.[filename]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(ifn.[filename]) IN ('atl.dll', 'atl70.dll')
ORDER BY mf.[application_id]
