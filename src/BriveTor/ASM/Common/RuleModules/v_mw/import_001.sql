-- import_001: files of the applications that import DLLs which only middleware applications install: the DLL, where
-- the middleware installs it, and the middleware.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], LOWER(imp.[filename]) AS [usingfilename],
       mwf.[target_path] AS [targetpath], mwf.[version] AS [targetversion], g.[name] AS [groupname],
       mw.[product_name], mw.[manufacturer], mw.[version] AS [productversion]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] imp ON imp.[fileinfo_id] = fi.[fileinfo_id]
INNER JOIN [dbo].[msi_file] mwf ON mwf.[long_filename] = imp.[filename] AND mwf.[application_id] <> mf.[application_id]
INNER JOIN [dbo].[asm_application] mw ON mw.[application_id] = mwf.[application_id]
LEFT JOIN [dbo].[asm_sticky_application] sa ON sa.[application_id] = mw.[application_id]
LEFT JOIN [dbo].[asm_application_group_application] aga ON aga.[sticky_application_id] = sa.[sticky_application_id]
LEFT JOIN [dbo].[asm_application_group] g ON g.[application_group_id] = aga.[application_group_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND EXISTS (SELECT 1 FROM [dbo].[asm_application_middleware] am WHERE am.[middleware_application_id] = mw.[application_id])
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own WHERE own.[application_id] = mf.[application_id] AND own.[long_filename] = imp.[filename])
ORDER BY mf.[application_id], mf.[long_filename]
