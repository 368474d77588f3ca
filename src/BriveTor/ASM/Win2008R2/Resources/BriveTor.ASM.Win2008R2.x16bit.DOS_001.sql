-- The MS-DOS programs (MZ executables with no Windows header) of the applications, which a 64 bit Windows cannot run.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (af.[mz_file] = 1 AND af.[pe_file] = 0 AND af.[ne_file] = 0 AND (LOWER(mf.[long_filename]) LIKE '%.exe' OR LOWER(mf.[long_filename]) LIKE '%.com'))
ORDER BY mf.[application_id], mf.[long_filename]
