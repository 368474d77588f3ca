-- dep_delta_file_portfolio_view: the DLLs the applications' files import that the migration from the pre image
-- {FROM_OS_FUNC} to the post image {TO_OS_FUNC} ({ENVIRONMENT}) deprecates (as dep_delta_file_view) and that other
-- applications of the portfolio install: the DLL, the first such application by name and how many there are (as text).
SELECT mf.[application_id], mf.[long_filename] AS [filename], mf.[target_path], mf.[version_number],
       LOWER(imp.[filename]) AS [substitute_file_name], MIN(sa.[product_name]) AS [substitute_application],
       CAST(COUNT(DISTINCT sub.[application_id]) AS NVARCHAR(20)) AS [app_count]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[dep_filename] df ON df.[filename] = imp.[filename]
INNER JOIN [dbo].[dep_delta_directory_filename] ddf ON ddf.[filename_id] = df.[filename_id]
INNER JOIN [dbo].[dep_delta] d ON d.[delta_id] = ddf.[delta_id]
INNER JOIN [dbo].[snap_image] post ON post.[image_id] = d.[post_image_id]
INNER JOIN [dbo].[msi_file] sub ON sub.[long_filename] = imp.[filename] AND sub.[application_id] <> mf.[application_id]
INNER JOIN [dbo].[asm_application] sa ON sa.[application_id] = sub.[application_id]
WHERE d.[pre_image_id] = {FROM_OS_FUNC} AND d.[post_image_id] = {TO_OS_FUNC}
  AND mf.[application_id] IN ({APP_IDS})
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND own.[long_filename] = imp.[filename])
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] odf
                  INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = odf.[filename_id]
                  WHERE odf.[os_id] = post.[os_id] AND sf.[filename] = imp.[filename])
GROUP BY mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version_number], LOWER(imp.[filename])
ORDER BY mf.[application_id], [filename], [substitute_file_name]
