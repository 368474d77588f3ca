-- The files that call the WinSock functions ({API_CALLS}) of the old WinSock libraries ({FILES}), with the function and library.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name], LOWER(iff.[filename])
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ({API_CALLS})
AND LOWER(iff.[filename]) IN ({FILES})
ORDER BY mf.[application_id], mf.[long_filename]
