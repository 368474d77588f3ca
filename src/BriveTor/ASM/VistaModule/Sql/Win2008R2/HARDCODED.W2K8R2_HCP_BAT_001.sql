-- HCP_BAT_001: batch files the applications install whose text names hard-coded paths.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], SUBSTRING(fd.[large_text], PATINDEX('%[A-Za-z]:\%', fd.[large_text]), 100)
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.bat' OR LOWER(mf.[long_filename]) LIKE '%.cmd')
  AND PATINDEX('%[A-Za-z]:\%', fd.[large_text]) > 0
ORDER BY 1
