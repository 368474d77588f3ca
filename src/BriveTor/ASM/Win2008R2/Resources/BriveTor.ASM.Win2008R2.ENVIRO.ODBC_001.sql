-- The ODBC configuration files (.dsn, odbc.ini, .udl) of the applications with their text: the rule reads the
-- connection strings from it.
SELECT mf.[application_id], af.[fileinfo_id], mf.[long_filename], COALESCE(fd.[binary], fd.[large_binary]), fd.[filedata_id], mf.[target_path], mf.[filesize]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) LIKE '%.dsn' OR LOWER(mf.[long_filename]) IN ('odbc.ini', 'odbcinst.ini') OR LOWER(mf.[long_filename]) LIKE '%.udl')
ORDER BY mf.[application_id], mf.[long_filename]
