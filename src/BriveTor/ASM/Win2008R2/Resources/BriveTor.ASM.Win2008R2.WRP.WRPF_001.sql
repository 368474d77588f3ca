-- The files the applications install over a file that Windows Resource Protection protects on the image
-- ({OS_ID}), where their versions do not tell them apart.
SELECT mf.[application_id], mf.[file], mf.[component_], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], mf.[filesize], sd.[path] + '\' + sf.[filename]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[snap_filename] sf ON LOWER(sf.[filename]) = LOWER(mf.[long_filename])
INNER JOIN [dbo].[snap_os_directory_filename] osf ON osf.[filename_id] = sf.[filename_id] AND osf.[os_id] = {OS_ID} AND osf.[is_protected] = 1
INNER JOIN [dbo].[snap_directory] sd ON sd.[directory_id] = osf.[directory_id] AND LOWER(mf.[target_path]) IN (LOWER(sd.[path]), LOWER(sd.[path]) + '\')
WHERE mf.[application_id] IN ({APP_IDS})
AND (mf.[version_number] IS NULL OR osf.[version_num] IS NULL OR mf.[version_number] = osf.[version_num])
ORDER BY mf.[application_id], mf.[long_filename]
