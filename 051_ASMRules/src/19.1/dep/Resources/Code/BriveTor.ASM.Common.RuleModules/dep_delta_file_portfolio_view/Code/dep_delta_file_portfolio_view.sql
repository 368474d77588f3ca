-- dep_delta_file_portfolio_view ({ENVIRONMENT}): the DLLs of dep_delta_file_view (on the image {FROM_OS_FUNC}'s Windows, not on the
-- image {TO_OS_FUNC}'s) that other applications in the repository install: the first of them, and how many do.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], MAX(mf.[version_number]), LOWER(ifn.[filename]),
    MIN(app.[product_name]), CAST(COUNT(DISTINCT sub.[application_id]) AS varchar(10))
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[msi_file] sub ON LOWER(sub.[long_filename]) = LOWER(ifn.[filename]) AND sub.[application_id] <> mf.[application_id]
INNER JOIN [dbo].[asm_application] app ON app.[application_id] = sub.[application_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] osf
                INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = osf.[filename_id]
                WHERE osf.[os_id] = (SELECT si.[os_id] FROM [dbo].[snap_image] si WHERE si.[image_id] = {FROM_OS_FUNC}) AND LOWER(sf.[filename]) = LOWER(ifn.[filename]))
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] osf
                INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = osf.[filename_id]
                WHERE osf.[os_id] = (SELECT si.[os_id] FROM [dbo].[snap_image] si WHERE si.[image_id] = {TO_OS_FUNC}) AND LOWER(sf.[filename]) = LOWER(ifn.[filename]))
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND LOWER(own.[long_filename]) = LOWER(ifn.[filename]))
GROUP BY mf.[application_id], mf.[long_filename], mf.[target_path], LOWER(ifn.[filename])
ORDER BY mf.[application_id]
