-- TDOS_001: DOS programs (an MZ executable that is neither a Windows PE nor a 16-bit NE file).
SELECT mf.[application_id], mf.[target_path], mf.[long_filename], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS}) AND fi.[mz_file] = 1 AND fi.[pe_file] = 0 AND fi.[ne_file] = 0
  AND (mf.[long_filename] LIKE '%.exe' OR mf.[long_filename] LIKE '%.com')
ORDER BY mf.[application_id], mf.[long_filename]
