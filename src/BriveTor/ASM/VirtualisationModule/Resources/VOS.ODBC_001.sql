-- VODBC_001: ODBC data source files (.dsn) and ODBC INI files that the package installs, with their content.
SELECT mf.[application_id], fi.[fileinfo_id], mf.[long_filename], ISNULL(fd.[binary], fd.[large_binary]) AS [binary], fd.[filedata_id], mf.[target_path], mf.[filesize]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND (mf.[long_filename] LIKE '%.dsn' OR mf.[long_filename] LIKE 'odbc%.ini')
ORDER BY mf.[application_id], mf.[long_filename]
