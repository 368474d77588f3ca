-- The calls ({ENVIRONMENT}) to functions that neither the image ({TO_OS_FUNC}) nor the application itself provides, from
-- its 64 bit ({IS64} = 1) or 32 bit files: file, DLL, function and why.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(iff.[filename]), fn.[name], 'Not on the image'
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
INNER JOIN [dbo].[asm_pe_header] ph ON ph.[fileinfo_id] = af.[fileinfo_id] AND ph.[is64] = {IS64}
WHERE mf.[application_id] IN ({APP_IDS})
AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_system_api] sa WHERE sa.[os_id] = {TO_OS_FUNC} AND sa.[function_id] = iff.[function_id])
AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND LOWER(own.[long_filename]) = LOWER(iff.[filename]))
AND EXISTS (SELECT 1 FROM [dbo].[snap_system_api] any_api WHERE any_api.[os_id] = {TO_OS_FUNC})
ORDER BY mf.[application_id], mf.[long_filename]
