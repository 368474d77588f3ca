-- The files the applications add to a folder that Windows Resource Protection guards on the image ({OS_ID})
-- and that the image itself does not have.
SELECT mf.[application_id], mf.[file], mf.[component_], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], mf.[filesize]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
WHERE mf.[application_id] IN ({APP_IDS})
AND LOWER(mf.[long_filename]) NOT LIKE '%.cpl'
AND EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] posf
             INNER JOIN [dbo].[snap_directory] psd ON psd.[directory_id] = posf.[directory_id]
             WHERE posf.[os_id] = {OS_ID} AND posf.[is_protected] = 1
             AND LOWER(mf.[target_path]) IN (LOWER(psd.[path]), LOWER(psd.[path]) + '\'))
AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] xosf
                INNER JOIN [dbo].[snap_directory] xsd ON xsd.[directory_id] = xosf.[directory_id]
                INNER JOIN [dbo].[snap_filename] xsf ON xsf.[filename_id] = xosf.[filename_id]
                WHERE xosf.[os_id] = {OS_ID} AND LOWER(xsf.[filename]) = LOWER(mf.[long_filename])
                AND LOWER(mf.[target_path]) IN (LOWER(xsd.[path]), LOWER(xsd.[path]) + '\'))
ORDER BY mf.[application_id], mf.[long_filename]
