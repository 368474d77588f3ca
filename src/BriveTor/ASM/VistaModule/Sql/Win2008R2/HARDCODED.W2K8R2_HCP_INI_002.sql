-- HCP_INI_002: INI files the applications install, with their content (the rule looks for hard-coded paths in them).
SELECT mf.[application_id], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], fd.[binary]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_filedata] fd ON fd.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) LIKE '%.ini'
ORDER BY mf.[application_id]
