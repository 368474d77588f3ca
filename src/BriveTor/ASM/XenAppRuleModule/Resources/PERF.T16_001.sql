-- T16_001: 16-bit Windows programs (NE files), which run in a shared virtual DOS machine and load the server.
SELECT mf.[application_id], mf.[target_path], mf.[long_filename], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS}) AND fi.[ne_file] = 1
ORDER BY mf.[application_id], mf.[long_filename]
