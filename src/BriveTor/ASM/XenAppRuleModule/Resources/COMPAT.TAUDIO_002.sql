-- TAUDIO_002: files that capture audio through DirectSound (DirectSoundCaptureCreate, DirectSoundFullDuplexCreate), which a Terminal Services session does not redirect.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND fn.[name] IN ('DirectSoundCaptureCreate', 'DirectSoundCaptureCreate8', 'DirectSoundFullDuplexCreate')
ORDER BY mf.[application_id], mf.[long_filename], fn.[name]
