-- HCP_CONFIG_001: configuration files (.config, .xml, .ini-like) the applications install whose text names hard-coded paths.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], SUBSTRING(fd.[large_text], PATINDEX('%[A-Za-z]:\%', fd.[large_text]), 100)
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.config' OR LOWER(mf.[long_filename]) LIKE '%.xml' OR LOWER(mf.[long_filename]) LIKE '%.cfg')
  AND PATINDEX('%[A-Za-z]:\%', fd.[large_text]) > 0
ORDER BY 1
