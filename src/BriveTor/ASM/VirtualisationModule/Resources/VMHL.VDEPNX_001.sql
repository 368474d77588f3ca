-- AVDEPNX_001: programs and DLLs that do not opt in to data execution prevention (NX_COMPAT is not set in their PE
-- header), which the App-V client runs with DEP on.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], 'NX_COMPAT not set' AS [fname]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_pe_header] pe ON pe.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS}) AND (pe.[dllcharacteristics] & 256) = 0
ORDER BY mf.[application_id], mf.[long_filename]
