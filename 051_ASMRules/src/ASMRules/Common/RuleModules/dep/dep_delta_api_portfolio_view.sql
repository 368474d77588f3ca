-- The functions ({ENVIRONMENT}) that the later image ({TO_OS_FUNC}) removed against the earlier ({FROM_OS_FUNC}) and
-- that a file of another application of the portfolio exports: the file that calls it, the substitute file, where it
-- is, and its application.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version_number], sub.[long_filename], fn.[name],
       sub.[target_path], sub.[version_number], sa.[product_name], sa.[manufacturer], sa.[version]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[dep_delta] dd ON dd.[pre_image_id] = {FROM_OS_FUNC} AND dd.[post_image_id] = {TO_OS_FUNC}
INNER JOIN [dbo].[dep_delta_directory_filename] ddf ON ddf.[delta_id] = dd.[delta_id]
INNER JOIN [dbo].[dep_filename] df ON df.[filename_id] = ddf.[filename_id] AND LOWER(df.[filename]) = LOWER(iff.[filename])
INNER JOIN [dbo].[dep_delta_directory_filename_function] ddff ON ddff.[delta_directory_filename_id] = ddf.[delta_directory_filename_id]
INNER JOIN [dbo].[dep_function] dfn ON dfn.[function_id] = ddff.[function_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id] AND fn.[name] = dfn.[function]
INNER JOIN [dbo].[msi_file] sub ON sub.[application_id] <> mf.[application_id]
INNER JOIN [dbo].[asm_fileinfo] saf ON sub.[file_hash] = saf.[hash]
INNER JOIN [dbo].[asm_fileinfo_export_function] eff ON eff.[fileinfo_id] = saf.[fileinfo_id] AND eff.[function_id] = fn.[function_id]
INNER JOIN [dbo].[asm_application] sa ON sa.[application_id] = sub.[application_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND LOWER(own.[long_filename]) = LOWER(iff.[filename]))
ORDER BY mf.[application_id], mf.[long_filename]
