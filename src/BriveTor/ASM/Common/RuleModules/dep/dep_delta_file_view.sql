-- dep_delta_file_view: the DLLs the applications' files import that the migration from the pre image {FROM_IMAGE_FUNC} to
-- the post image {TO_IMAGE_FUNC} ({ENVIRONMENT}) deprecates: files of the pre image's OS (dep_delta_directory_filename, written
-- by os_snapshot_deprecated.sql) that the post image's OS no longer holds and the application does not install itself.
SELECT DISTINCT mf.[application_id], mf.[long_filename] AS [filename], mf.[target_path], mf.[version], mf.[version_number],
       LOWER(imp.[filename]) AS [imported_filename]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[dep_filename] df ON df.[filename] = imp.[filename]
INNER JOIN [dbo].[dep_delta_directory_filename] ddf ON ddf.[filename_id] = df.[filename_id]
INNER JOIN [dbo].[dep_delta] d ON d.[delta_id] = ddf.[delta_id]
INNER JOIN [dbo].[snap_image] post ON post.[image_id] = d.[post_image_id]
WHERE d.[pre_image_id] = {FROM_IMAGE_FUNC} AND d.[post_image_id] = {TO_IMAGE_FUNC}
  AND mf.[application_id] IN ({APP_IDS})
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND own.[long_filename] = imp.[filename])
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] odf
                  INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = odf.[filename_id]
                  WHERE odf.[os_id] = post.[os_id] AND sf.[filename] = imp.[filename])
ORDER BY mf.[application_id], [filename], [imported_filename]
