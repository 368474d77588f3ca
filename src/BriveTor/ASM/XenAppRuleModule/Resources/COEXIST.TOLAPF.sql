-- TOLAPF: files that two of the analysed applications ({APP_TIDS}) both install to the same path, other than those of the
-- target server's OS image ({OS_ID}): applications published from one server overwrite each other's files.
SELECT a.[application_id], aa.[product_name] AS [product_one], b.[application_id] AS [conflicting_app_id], ba.[product_name] AS [product_two],
       COUNT(*) AS [conflicts], MIN(a.[target_path] + '\' + a.[long_filename]) AS [sample_conflict]
FROM [dbo].[msi_file] a
INNER JOIN [dbo].[msi_file] b ON b.[target_path] = a.[target_path] AND b.[long_filename] = a.[long_filename] AND b.[application_id] <> a.[application_id]
INNER JOIN [dbo].[asm_application] aa ON aa.[application_id] = a.[application_id]
INNER JOIN [dbo].[asm_application] ba ON ba.[application_id] = b.[application_id]
WHERE a.[application_id] IN ({APP_TIDS}) AND b.[application_id] IN ({APP_TIDS})
  AND NOT EXISTS (SELECT 1
                  FROM [dbo].[snap_os_directory_filename] odf
                  INNER JOIN [dbo].[snap_directory] d ON d.[directory_id] = odf.[directory_id]
                  INNER JOIN [dbo].[snap_filename] f ON f.[filename_id] = odf.[filename_id]
                  WHERE odf.[os_id] = {OS_ID} AND d.[path] = a.[target_path] AND f.[filename] = a.[long_filename])
GROUP BY a.[application_id], aa.[product_name], b.[application_id], ba.[product_name]
ORDER BY a.[application_id], b.[application_id]
