-- ATC_001 (and the XP module's): files that use the activation context control (actctrl.dll): imported, or named by a registry value.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], fn.[name], 'import'
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(ifn.[filename]) = 'actctrl.dll'
UNION
SELECT r.[application_id], r.[name], r.[key], r.[value], 'registry'
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND LOWER(r.[value]) LIKE '%actctrl.dll%'
ORDER BY 1
