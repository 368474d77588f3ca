-- The files that thunk to 16 bit code (generic thunks), which has no 64 bit or DEP/NX path, with the function.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('WOWHandle16', 'WOWHandle16A', 'WOWHandle16W', 'WOWHandle32', 'WOWHandle32A', 'WOWHandle32W', 'WOWCallback16', 'WOWCallback16A', 'WOWCallback16W', 'WOWCallback16Ex', 'WOWCallback16ExA', 'WOWCallback16ExW', 'CallProc32W', 'CallProc32WA', 'CallProc32WW', 'LoadLibraryEx32W', 'LoadLibraryEx32WA', 'LoadLibraryEx32WW', 'GetVDMPointer32W', 'GetVDMPointer32WA', 'GetVDMPointer32WW', 'QT_Thunk', 'QT_ThunkA', 'QT_ThunkW', 'ThunkConnect32', 'ThunkConnect32A', 'ThunkConnect32W')
ORDER BY mf.[application_id], mf.[long_filename]
