-- The 64 bit storage driver files ({FILENAMES}) the applications install, with the package that names them.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_pe_header] ph ON ph.[fileinfo_id] = af.[fileinfo_id] AND ph.[is64] = 1
WHERE mf.[application_id] IN ({APP_IDS})
AND mf.[long_filename] IN ({FILENAMES})
ORDER BY mf.[application_id], mf.[long_filename]
