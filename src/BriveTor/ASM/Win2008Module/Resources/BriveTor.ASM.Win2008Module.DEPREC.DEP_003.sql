-- The files that import a function that the later image ({POST_OS_ID}) removed from a system DLL (against the
-- earlier, {PRE_OS_ID}), with the DLL.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(iff.[filename])
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[dep_delta] dd ON dd.[pre_image_id] = {PRE_OS_ID} AND dd.[post_image_id] = {POST_OS_ID}
INNER JOIN [dbo].[dep_delta_directory_filename] ddf ON ddf.[delta_id] = dd.[delta_id]
INNER JOIN [dbo].[dep_filename] df ON df.[filename_id] = ddf.[filename_id] AND LOWER(df.[filename]) = LOWER(iff.[filename])
INNER JOIN [dbo].[dep_delta_directory_filename_function] ddff ON ddff.[delta_directory_filename_id] = ddf.[delta_directory_filename_id]
INNER JOIN [dbo].[dep_function] dfn ON dfn.[function_id] = ddff.[function_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id] AND fn.[name] = dfn.[function]
WHERE mf.[application_id] IN ({APP_IDS})
ORDER BY mf.[application_id], mf.[long_filename]
