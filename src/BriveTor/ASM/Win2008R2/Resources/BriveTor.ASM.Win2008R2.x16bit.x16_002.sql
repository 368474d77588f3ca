-- The 16 bit (NE) executables of the applications: where and which.
SELECT DISTINCT mf.[application_id], mf.[target_path], mf.[long_filename]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND af.[ne_file] = 1
AND LOWER(mf.[long_filename]) LIKE '%.exe'
ORDER BY mf.[application_id], mf.[long_filename]
