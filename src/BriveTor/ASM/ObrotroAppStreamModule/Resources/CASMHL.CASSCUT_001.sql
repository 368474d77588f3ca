-- CASSCUT_001: the files that the package's (non-advertised) shortcuts start.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_shortcut] s
INNER JOIN [dbo].[msi_file] mf ON mf.[application_id] = s.[application_id] AND s.[target] = '[#' + mf.[file] + ']'
WHERE s.[application_id] IN ({APP_IDS})
ORDER BY mf.[application_id], mf.[long_filename]
