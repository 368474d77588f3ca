-- admin_functions (the UAC_015 rules): files that call functions which need administrator rights: under UAC they fail unless the file runs elevated.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND fn.[name] IN ('AbortSystemShutdownA', 'AbortSystemShutdownW', 'CreateProcessAsUserA', 'CreateProcessAsUserW', 'DebugActiveProcess', 'InitiateSystemShutdownA',
  'InitiateSystemShutdownW', 'InitiateSystemShutdownExA', 'InitiateSystemShutdownExW', 'SetFileValidData', 'SetLocalTime', 'SetSystemTime', 'SetSystemTimeAdjustment')
ORDER BY mf.[application_id]
