-- W7_APPINIT_001 (signatures): the AppInit DLLs ({DLLS}) the applications install without a signature.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS})
  AND LOWER(mf.[long_filename]) IN ({DLLS})
  AND fi.[authenticode_signed] = 0
ORDER BY mf.[application_id]
