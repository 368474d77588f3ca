-- CSCC_001, CSCC_002: files that initialise ({CREATE_APIS}) and enter ({USE_APIS}) critical sections: Windows Vista changed
-- their fairness and spin behaviour.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND fn.[name] IN ({USE_APIS})
  AND EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] c INNER JOIN [dbo].[asm_function] cf ON cf.[function_id] = c.[function_id]
              WHERE c.[fileinfo_id] = fi.[fileinfo_id] AND cf.[name] IN ({CREATE_APIS}))
ORDER BY mf.[application_id]
