-- UAC_024a: control panel applets (.cpl) that change machine settings (CPlApplet files that write the registry or files under
-- Program Files and Windows).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) LIKE '%.cpl'
  AND fn.[name] IN ('RegCreateKeyExA', 'RegCreateKeyExW', 'RegSetValueExA', 'RegSetValueExW', 'CreateFileA', 'CreateFileW', 'WritePrivateProfileStringA', 'WritePrivateProfileStringW')
ORDER BY mf.[application_id]
