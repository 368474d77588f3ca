-- ODBC_001: the applications' files that may hold ODBC connection strings (.ini, .config, .udl, .dsn), with their content.
SELECT mf.[application_id], fi.[fileinfo_id], mf.[long_filename], fd.[binary], fd.[filedata_id], mf.[target_path], mf.[filesize]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.ini' OR LOWER(mf.[long_filename]) LIKE '%.config' OR LOWER(mf.[long_filename]) LIKE '%.udl' OR LOWER(mf.[long_filename]) LIKE '%.dsn')
ORDER BY mf.[application_id]
