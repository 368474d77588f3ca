-- The files that install their own unhandled exception filters or vectored handlers, which Windows Error Reporting on the image ({OS_ID}) takes over.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('SetUnhandledExceptionFilter', 'SetUnhandledExceptionFilterA', 'SetUnhandledExceptionFilterW', 'AddVectoredExceptionHandler', 'AddVectoredExceptionHandlerA', 'AddVectoredExceptionHandlerW', 'RtlAddVectoredExceptionHandler', 'RtlAddVectoredExceptionHandlerA', 'RtlAddVectoredExceptionHandlerW', 'RtlInstallFunctionTableCallback', 'RtlInstallFunctionTableCallbackA', 'RtlInstallFunctionTableCallbackW')
ORDER BY mf.[application_id], mf.[long_filename]
