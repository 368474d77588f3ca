-- CASSTARTUP_002: files that the package starts at logon from shortcuts in the Startup folders.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], mf.[target_path], 'Startup folder' AS [type], d.[target_path] + '\' + SUBSTRING(s.[name], CHARINDEX('|', s.[name]) + 1, 255) AS [path]
FROM [dbo].[msi_shortcut] s
INNER JOIN [dbo].[msi_directory] d ON d.[application_id] = s.[application_id] AND d.[directory] = s.[directory_]
INNER JOIN [dbo].[msi_file] mf ON mf.[application_id] = s.[application_id] AND s.[target] = '[#' + mf.[file] + ']'
WHERE s.[application_id] IN ({APP_IDS}) AND (s.[directory_] LIKE 'StartupFolder%' OR d.[target_path] LIKE '%\Startup')
ORDER BY mf.[application_id], mf.[long_filename]
