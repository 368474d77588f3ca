-- file: the DLLs that the applications' files import which neither the application nor the target OS ({OS_FUNC}, the
-- function that gives its snapshot's os_id) holds: internal links that break when the application runs on {ENVIRONMENT}.
SELECT DISTINCT mf.[application_id], mf.[long_filename] AS [filename], mf.[target_path], LOWER(imp.[filename]) AS [imported_file]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND own.[long_filename] = imp.[filename])
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] odf
                  INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = odf.[filename_id]
                  WHERE odf.[os_id] = {OS_FUNC} AND sf.[filename] = imp.[filename])
ORDER BY mf.[application_id], [filename]
