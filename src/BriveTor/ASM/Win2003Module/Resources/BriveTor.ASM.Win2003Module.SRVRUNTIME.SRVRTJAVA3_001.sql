-- The Java classes and archives (.class, .jar) the applications install: Server 2003 has no Java runtime.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) LIKE '%.class' OR LOWER(mf.[long_filename]) LIKE '%.jar')
ORDER BY mf.[application_id], mf.[long_filename]
