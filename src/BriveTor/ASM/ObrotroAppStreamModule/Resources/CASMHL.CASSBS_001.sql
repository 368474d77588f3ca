-- CASSBS_001: files that install or query side-by-side assemblies through the assembly cache APIs ({API_CALLS}).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], a.[product_name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
INNER JOIN [dbo].[asm_application] a ON a.[application_id] = mf.[application_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id], mf.[long_filename]
