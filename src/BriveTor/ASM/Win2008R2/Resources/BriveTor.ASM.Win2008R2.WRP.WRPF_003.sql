-- The protected files of the image ({OS_ID}) that the applications install in a newer version.
SELECT mf.[application_id], mf.[file], mf.[component_], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], osf.[version]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[snap_filename] sf ON LOWER(sf.[filename]) = LOWER(mf.[long_filename])
INNER JOIN [dbo].[snap_os_directory_filename] osf ON osf.[filename_id] = sf.[filename_id] AND osf.[os_id] = {OS_ID} AND osf.[is_protected] = 1
INNER JOIN [dbo].[snap_directory] sd ON sd.[directory_id] = osf.[directory_id] AND LOWER(mf.[target_path]) IN (LOWER(sd.[path]), LOWER(sd.[path]) + '\')
WHERE mf.[application_id] IN ({APP_IDS})
AND mf.[version_number] > osf.[version_num]
ORDER BY mf.[application_id], mf.[long_filename]
