-- SignedDriverFile: the kernel-mode driver files (.sys) the applications install that carry an Authenticode signature.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS})
  AND fi.[authenticode_signed] = 1
  AND LOWER(mf.[long_filename]) LIKE '%.sys'
ORDER BY mf.[application_id]
