-- The files that call the functions a rule lists ({API_CALLS}); TMSG_001, TAUDIO_001, TNET_001 and TSAWARE_001 read this query:
-- TMSG_001 message boxes (a message box raised by a process without a desktop session blocks it unseen); TAUDIO_001 the
-- wave input APIs (a published application records the server's audio device, not the client's); TNET_001 host name and
-- address resolution (on a shared server every session reports the server's own name and address); TSAWARE_001 the
-- Terminal Services APIs (the files know about sessions).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND fn.[name] IN ({API_CALLS})
ORDER BY mf.[application_id], mf.[long_filename], fn.[name]
