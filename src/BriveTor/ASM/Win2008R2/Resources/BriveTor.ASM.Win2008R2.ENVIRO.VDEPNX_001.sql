-- The files that use the Visual Studio 6.0 ProgressBar control versions (vdepnx30.dll, vdkepp30.dll), which do not run with DEP/NX, with the library.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(iff.[filename])
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(iff.[filename]) IN ('vdepnx30.dll', 'vdkepp30.dll', 'atl.dll')
ORDER BY mf.[application_id], mf.[long_filename]
