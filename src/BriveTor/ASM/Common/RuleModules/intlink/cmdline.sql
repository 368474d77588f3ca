-- cmdline: the programs that the applications' custom actions and shortcuts start by command line which neither the
-- application nor the target OS ({OS_FUNC}) holds: internal links that break on {ENVIRONMENT}.
SELECT DISTINCT c.[application_id], c.[source], c.[command_line]
FROM (SELECT ca.[application_id], 'Custom action ' + ca.[action] AS [source], ISNULL(ca.[expanded_target], ca.[target]) AS [command_line]
      FROM [dbo].[msi_customaction] ca
      WHERE ca.[application_id] IN ({APP_IDS}) AND (ca.[type] & 7) = 2
      UNION ALL
      SELECT s.[application_id], 'Shortcut ' + s.[shortcut], s.[target] + ' ' + ISNULL(s.[arguments], '')
      FROM [dbo].[msi_shortcut] s
      WHERE s.[application_id] IN ({APP_IDS}) AND s.[target] LIKE '%.exe%') c
WHERE NOT EXISTS (SELECT 1 FROM [dbo].[msi_file] own
                  WHERE own.[application_id] = c.[application_id] AND own.[long_filename] LIKE '%.exe' AND c.[command_line] LIKE '%' + own.[long_filename] + '%')
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_directory_filename] odf
                  INNER JOIN [dbo].[snap_filename] sf ON sf.[filename_id] = odf.[filename_id]
                  WHERE odf.[os_id] = {OS_FUNC} AND sf.[filename] LIKE '%.exe' AND c.[command_line] LIKE '%' + sf.[filename] + '%')
ORDER BY c.[application_id], c.[source]
