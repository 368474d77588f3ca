-- SEH_001: files that install their own exception handlers (structured exception handling); the image {OS_ID} applies SafeSEH.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND fn.[name] IN ('SetUnhandledExceptionFilter', 'AddVectoredExceptionHandler', 'RemoveVectoredExceptionHandler', 'RtlUnwind', 'UnhandledExceptionFilter')
ORDER BY mf.[application_id]
