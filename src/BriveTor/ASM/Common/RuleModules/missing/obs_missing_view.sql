-- obs_missing_view (obs_missing64_view): the functions the applications' files import from DLLs that neither the application
-- installs nor the target OS ({TO_OS_FUNC}, the os_id of the current image's snapshot, {ENVIRONMENT}) holds; {IS64} is 1 for
-- the applications' 64-bit files (asm_pe_header.is64), 0 for the others. API sets (api-ms-win-*, ext-ms-*) are the
-- loader's, not files.
SELECT DISTINCT mf.[application_id], mf.[long_filename] AS [filename], mf.[target_path], mf.[version], mf.[version_number],
       LOWER(imp.[filename]) AS [imported_filename],
       COALESCE(fn.[name], N'#' + CAST(imp.[ordinal] AS NVARCHAR(20))) AS [imported_function],
       LOWER(imp.[filename]) + N' is neither installed by the application nor in the operating system of {ENVIRONMENT}' AS [desc]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
LEFT JOIN [dbo].[asm_pe_header] ph ON ph.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
LEFT JOIN [dbo].[asm_function] fn ON fn.[function_id] = imp.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND ISNULL(ph.[is64], 0) = {IS64}
  AND imp.[filename] NOT LIKE N'api-ms-win-%' AND imp.[filename] NOT LIKE N'ext-ms-%'
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND own.[long_filename] = imp.[filename])
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] odf
                  INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = odf.[filename_id]
                  WHERE odf.[os_id] = {TO_OS_FUNC} AND sf.[filename] = imp.[filename])
ORDER BY mf.[application_id], [filename], [imported_filename], [imported_function]
