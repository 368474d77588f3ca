-- The DLLs ({ENVIRONMENT}) that the later image ({TO_OS_FUNC}) no longer has against the earlier ({FROM_OS_FUNC}) and
-- that another application of the portfolio installs: the file that needs it, the substitute, its application and
-- how many applications install it.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version_number], sub.[long_filename], sa.[product_name],
       CAST((SELECT COUNT(DISTINCT c.[application_id]) FROM [dbo].[msi_file] c WHERE LOWER(c.[long_filename]) = LOWER(iff.[filename])) AS NVARCHAR(20))
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[dep_delta] dd ON dd.[pre_image_id] = {FROM_OS_FUNC} AND dd.[post_image_id] = {TO_OS_FUNC}
INNER JOIN [dbo].[dep_delta_directory_filename] ddf ON ddf.[delta_id] = dd.[delta_id]
INNER JOIN [dbo].[dep_filename] df ON df.[filename_id] = ddf.[filename_id] AND LOWER(df.[filename]) = LOWER(iff.[filename])
INNER JOIN [dbo].[msi_file] sub ON LOWER(sub.[long_filename]) = LOWER(iff.[filename]) AND sub.[application_id] <> mf.[application_id]
INNER JOIN [dbo].[asm_application] sa ON sa.[application_id] = sub.[application_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND NOT EXISTS (SELECT 1 FROM [dbo].[dep_delta_directory_filename_function] x WHERE x.[delta_directory_filename_id] = ddf.[delta_directory_filename_id])
AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND LOWER(own.[long_filename]) = LOWER(iff.[filename]))
ORDER BY mf.[application_id], mf.[long_filename]
