-- dep_delta_file_view ({ENVIRONMENT}): files of the applications that import a DLL which the image {FROM_IMAGE_FUNC}'s
-- Windows has and the image {TO_IMAGE_FUNC}'s Windows has not, and which the application does not install itself.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(ifn.[filename])
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] osf
                INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = osf.[filename_id]
                WHERE osf.[os_id] = (SELECT si.[os_id] FROM [dbo].[snap_image] si WHERE si.[image_id] = {FROM_IMAGE_FUNC}) AND LOWER(sf.[filename]) = LOWER(ifn.[filename]))
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] osf
                INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = osf.[filename_id]
                WHERE osf.[os_id] = (SELECT si.[os_id] FROM [dbo].[snap_image] si WHERE si.[image_id] = {TO_IMAGE_FUNC}) AND LOWER(sf.[filename]) = LOWER(ifn.[filename]))
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND LOWER(own.[long_filename]) = LOWER(ifn.[filename]))
ORDER BY mf.[application_id]
