-- The MS-DOS program information files and command files (.pif, .com) of the applications.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) LIKE '%.pif' OR (LOWER(mf.[long_filename]) LIKE '%.com' AND af.[pe_file] = 0))
ORDER BY mf.[application_id], mf.[long_filename]
