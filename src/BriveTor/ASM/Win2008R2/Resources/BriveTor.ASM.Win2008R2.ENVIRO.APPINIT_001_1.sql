-- The DLLs ({DLLS}) listed in AppInit_DLLs that the applications install without a signature.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND (mf.[long_filename] IN ({DLLS}) AND af.[authenticode_signed] = 0)
ORDER BY mf.[application_id], mf.[long_filename]
