-- The files that import functions from SHELL32.dll.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (EXISTS (SELECT 1 FROM [dbo].[asm_fileinfo_import_function] iff WHERE iff.[fileinfo_id] = af.[fileinfo_id] AND LOWER(iff.[filename]) = 'shell32.dll'))
ORDER BY mf.[application_id], mf.[long_filename]
