-- The files that need a C/C++ runtime that Server 2003 does not install (Visual C++ 2005 and later), with the runtime DLL.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(iff.[filename])
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(iff.[filename]) IN ('msvcr80.dll', 'msvcp80.dll', 'msvcr90.dll', 'msvcp90.dll', 'msvcr100.dll', 'msvcp100.dll', 'mfc80.dll', 'mfc90.dll', 'mfc100.dll')
ORDER BY mf.[application_id], mf.[long_filename]
