-- The display drivers that export the Output Protection Manager (OPM) interface of the XDDM model, which the
-- server's WDDM display stack does not call, with the file that exports it.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], mf.[file_hash], fn.[name], af.[hash]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_export_function] eff ON eff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = eff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('DxgkDdiOPMGetCOPPCompatibleInformation', 'DrvGetCOPPCompatibleInformation', 'DxgkDdiOPMCreateProtectedOutput', 'DrvEscape')
ORDER BY mf.[application_id], mf.[long_filename]
