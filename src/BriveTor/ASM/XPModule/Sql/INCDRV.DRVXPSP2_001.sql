-- DRVXPSP2_001: kernel-mode drivers (.sys) built for a Windows version before Windows XP (5.1).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number],
    CAST(pe.[major_operating] AS varchar(10)) + '.' + CAST(pe.[minor_operating] AS varchar(10))
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_pe_header] pe ON pe.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) LIKE '%.sys'
  AND pe.[major_operating] * 10 + pe.[minor_operating] < 51
ORDER BY mf.[application_id]
