-- DRVXPSP1_001: kernel-mode drivers (.sys) the applications install that carry no Authenticode signature.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) LIKE '%.sys'
  AND fi.[authenticode_signed] = 0
ORDER BY mf.[application_id]
