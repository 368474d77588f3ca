-- The configuration files (.config, .xml, .ini) of the applications whose text holds a drive letter path: file, path and the text.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], CAST(fd.[large_text] AS NVARCHAR(4000))
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) LIKE '%.config' OR LOWER(mf.[long_filename]) LIKE '%.xml' OR LOWER(mf.[long_filename]) LIKE '%.cfg')
AND fd.[large_text] LIKE '%[a-zA-Z]:\%'
ORDER BY mf.[application_id], mf.[long_filename]
