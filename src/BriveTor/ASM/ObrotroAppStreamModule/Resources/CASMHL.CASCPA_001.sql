-- CASCPA_001: Control Panel applets (files that export CPlApplet), which the Control Panel loads outside the streaming profile.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_export_function] exp ON exp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = exp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND fn.[name] = 'CPlApplet'
ORDER BY mf.[application_id], mf.[long_filename]
