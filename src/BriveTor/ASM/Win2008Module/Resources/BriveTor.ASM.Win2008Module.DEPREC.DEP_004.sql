-- The files that import from a system DLL whose version changed between the images ({PRE_OS_ID}, {POST_OS_ID}),
-- with the DLL.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(iff.[filename])
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[dep_delta] dd ON dd.[pre_image_id] = {PRE_OS_ID} AND dd.[post_image_id] = {POST_OS_ID}
INNER JOIN [dbo].[dep_delta_directory_filename] ddf ON ddf.[delta_id] = dd.[delta_id]
INNER JOIN [dbo].[dep_filename] df ON df.[filename_id] = ddf.[filename_id] AND LOWER(df.[filename]) = LOWER(iff.[filename])
WHERE mf.[application_id] IN ({APP_IDS})
AND ddf.[version] IS NOT NULL
ORDER BY mf.[application_id], mf.[long_filename]
