-- dep_delta_api_portfolio_view ({ENVIRONMENT}): the functions of dep_delta_api_view (exported by the image {FROM_OS_FUNC}'s
-- Windows, not by the image {TO_OS_FUNC}'s) that a file of another application in the repository exports: that file is the substitute.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version_number], sub.[long_filename], fn.[name],
    sub.[target_path], sub.[version_number], app.[product_name], app.[manufacturer], app.[version]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
INNER JOIN [dbo].[msi_file] sub ON LOWER(sub.[long_filename]) = LOWER(ifn.[filename]) AND sub.[application_id] <> mf.[application_id]
INNER JOIN [dbo].[asm_fileinfo] sub_fi ON sub_fi.[hash] = sub.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_export_function] ef ON ef.[fileinfo_id] = sub_fi.[fileinfo_id] AND ef.[function_id] = ifn.[function_id]
INNER JOIN [dbo].[asm_application] app ON app.[application_id] = sub.[application_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND ifn.[function_id] IN (SELECT sa.[function_id] FROM [dbo].[snap_system_api] sa WHERE sa.[os_id] = (SELECT si.[os_id] FROM [dbo].[snap_image] si WHERE si.[image_id] = {FROM_OS_FUNC}))
  AND ifn.[function_id] NOT IN (SELECT sa.[function_id] FROM [dbo].[snap_system_api] sa WHERE sa.[os_id] = (SELECT si.[os_id] FROM [dbo].[snap_image] si WHERE si.[image_id] = {TO_OS_FUNC}))
ORDER BY mf.[application_id]
