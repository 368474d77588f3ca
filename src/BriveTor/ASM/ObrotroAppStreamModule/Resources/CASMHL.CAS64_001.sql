-- CAS64_001: 64-bit files, which the streaming client runs outside its isolation.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_pe_header] pe ON pe.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND pe.[is64] = 1
ORDER BY mf.[application_id], mf.[long_filename]
