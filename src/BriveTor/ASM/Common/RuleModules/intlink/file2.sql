-- file2: the files that the applications' registry values name by their install location (a path to a .exe or .dll)
-- which neither the application nor the target OS ({OS_FUNC}) holds: internal links that break on {ENVIRONMENT}.
SELECT DISTINCT r.[application_id], r.[expanded_target_path] AS [registry_value], ISNULL(r.[value_resolved], r.[value]) AS [linked_path]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND (ISNULL(r.[value_resolved], r.[value]) LIKE '_:\%.exe%' OR ISNULL(r.[value_resolved], r.[value]) LIKE '_:\%.dll%')
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own
                  WHERE own.[application_id] = r.[application_id] AND ISNULL(r.[value_resolved], r.[value]) LIKE '%' + own.[long_filename] + '%')
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] odf
                  INNER JOIN [dbo].[snap_directory] sd ON sd.[directory_id] = odf.[directory_id]
                  INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = odf.[filename_id]
                  WHERE odf.[os_id] = {OS_FUNC} AND ISNULL(r.[value_resolved], r.[value]) LIKE sd.[path] + '\' + sf.[filename] + '%')
ORDER BY r.[application_id], [registry_value]
