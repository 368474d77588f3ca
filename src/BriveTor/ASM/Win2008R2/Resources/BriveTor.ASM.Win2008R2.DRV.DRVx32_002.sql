-- The 32 bit files that call the driver setup functions with W/A forms (SetupIterateCabinet and the like),
-- whose drivers need 64 bit counterparts on the 64 bit server.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
INNER JOIN [dbo].[asm_pe_header] ph ON ph.[fileinfo_id] = af.[fileinfo_id] AND ph.[is64] = 0
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(iff.[filename]) = 'setupapi.dll'
AND (fn.[name] LIKE 'Setup%A' OR fn.[name] LIKE 'Setup%W')
ORDER BY mf.[application_id], mf.[long_filename]
