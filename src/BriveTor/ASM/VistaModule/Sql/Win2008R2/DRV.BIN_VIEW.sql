-- BIN_VIEW: the .inf files of the applications with their content (the driver rules read the driver packages from them).
SELECT mf.[application_id], fi.[fileinfo_id], mf.[long_filename], fd.[binary], fd.[filedata_id], mf.[target_path]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) LIKE '%.inf'
ORDER BY mf.[application_id]
