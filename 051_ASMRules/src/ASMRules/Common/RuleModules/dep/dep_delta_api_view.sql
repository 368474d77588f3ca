-- dep_delta_api_view ({ENVIRONMENT}): functions the applications' files import which the image {FROM_OS_FUNC}'s Windows
-- exports and the image {TO_OS_FUNC}'s Windows does not (snap_system_api).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(ifn.[filename]), fn.[name],
    'Exported by ' + pre.[name] + ', not by ' + post.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
INNER JOIN [dbo].[snap_image] pre_image ON pre_image.[image_id] = {FROM_OS_FUNC}
INNER JOIN [dbo].[snap_os] pre ON pre.[os_id] = pre_image.[os_id]
INNER JOIN [dbo].[snap_image] post_image ON post_image.[image_id] = {TO_OS_FUNC}
INNER JOIN [dbo].[snap_os] post ON post.[os_id] = post_image.[os_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND ifn.[function_id] IN (SELECT sa.[function_id] FROM [dbo].[snap_system_api] sa WHERE sa.[os_id] = (SELECT si.[os_id] FROM [dbo].[snap_image] si WHERE si.[image_id] = {FROM_OS_FUNC}))
  AND ifn.[function_id] NOT IN (SELECT sa.[function_id] FROM [dbo].[snap_system_api] sa WHERE sa.[os_id] = (SELECT si.[os_id] FROM [dbo].[snap_image] si WHERE si.[image_id] = {TO_OS_FUNC}))
ORDER BY mf.[application_id]
