-- The files that need the shell and Internet Explorer libraries that a Server Core installation does not have, with the library.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(iff.[filename])
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(iff.[filename]) IN ('shdocvw.dll', 'mshtml.dll', 'ieframe.dll', 'explorer.exe', 'shell32.dll', 'comdlg32.dll', 'mmc.exe', 'mfc42.dll', 'wmp.dll')
ORDER BY mf.[application_id], mf.[long_filename]
