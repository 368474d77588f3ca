-- The control panel applets (.cpl) the applications install into a folder that Windows Resource Protection
-- guards on the image ({OS_ID}).
SELECT mf.[application_id], mf.[file], mf.[component_], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(mf.[long_filename]) LIKE '%.cpl'
AND EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] posf
             INNER JOIN [dbo].[snap_directory] psd ON psd.[directory_id] = posf.[directory_id]
             WHERE posf.[os_id] = {OS_ID} AND posf.[is_protected] = 1
             AND LOWER(mf.[target_path]) IN (LOWER(psd.[path]), LOWER(psd.[path]) + '\'))
ORDER BY mf.[application_id], mf.[long_filename]
