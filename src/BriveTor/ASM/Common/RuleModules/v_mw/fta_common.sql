-- fta_common: files of the applications whose type (extension) only another product registers and the target OS
-- ({OS_FUNC}, the function that gives its snapshot's os_id) does not: the file needs that product to open it.
SELECT DISTINCT mf.[application_id], mf.[target_path] + '\' + mf.[long_filename] AS [file_path], mw.[product_name] AS [requires_product],
       mw.[manufacturer], mw.[version], mf.[target_path] AS [path], ext.[extension] AS [fileextension]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[msi_extension] ext ON mf.[long_filename] LIKE '%.' + ext.[extension] AND ext.[application_id] <> mf.[application_id]
INNER JOIN [dbo].[asm_application] mw ON mw.[application_id] = ext.[application_id]
WHERE mf.[application_id] IN ({APP_IDS})
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_extension] own WHERE own.[application_id] = mf.[application_id] AND own.[extension] = ext.[extension])
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_regroot_regkey_regvalue] orv
                  WHERE orv.[os_id] = [dbo].[{OS_FUNC}]() AND orv.[expanded_path] LIKE 'HKEY_CLASSES_ROOT\.' + ext.[extension] + '%')
ORDER BY mf.[application_id], [file_path]
