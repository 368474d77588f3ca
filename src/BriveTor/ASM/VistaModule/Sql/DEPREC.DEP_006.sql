-- DEP_006: files that register their dependencies themselves (type libraries, shared DLL counts) instead of side-by-side.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND fn.[name] IN ('RegisterTypeLib', 'UnRegisterTypeLib', 'RegisterTypeLibForUser', 'LoadTypeLibEx', 'SHLoadInProc')
ORDER BY mf.[application_id]
