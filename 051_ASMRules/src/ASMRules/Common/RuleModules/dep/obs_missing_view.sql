-- obs_missing_view, obs_missing64_view ({ENVIRONMENT}): DLLs the applications' files import that neither the Windows of the
-- image (os {TO_OS_FUNC}) nor the application itself provides; with {IS64} = 1, the 32-bit DLLs a 64-bit Windows keeps in SysWOW64.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(ifn.[filename]), MIN(fn.[name]),
    'Not provided by ' + MIN(os.[name])
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] ifn ON ifn.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = ifn.[function_id]
INNER JOIN [dbo].[snap_os] os ON os.[os_id] = {TO_OS_FUNC}
WHERE mf.[application_id] IN ({APP_IDS})
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] osf
                  INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = osf.[filename_id]
                  INNER JOIN [dbo].[snap_directory] sd ON sd.[directory_id] = osf.[directory_id]
                  WHERE osf.[os_id] = {TO_OS_FUNC} AND LOWER(sf.[filename]) = LOWER(ifn.[filename])
                    AND ({IS64} = 0 OR LOWER(sd.[path]) LIKE '%\syswow64%'))
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND LOWER(own.[long_filename]) = LOWER(ifn.[filename]))
GROUP BY mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], LOWER(ifn.[filename])
ORDER BY mf.[application_id]
