-- CASCMN_002: files that the package installs over files of an operating system image in a newer version.
SELECT DISTINCT mf.[application_id], mf.[target_path], mf.[long_filename], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number],
       odf.[version] AS [os_version], odf.[version_num] AS [os_version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[snap_filename] sf ON sf.[filename] = mf.[long_filename]
INNER JOIN [dbo].[snap_os_directory_filename] odf ON odf.[filename_id] = sf.[filename_id]
INNER JOIN [dbo].[snap_directory] sd ON sd.[directory_id] = odf.[directory_id] AND sd.[path] = mf.[target_path]
WHERE mf.[application_id] IN ({APP_IDS}) AND mf.[version_number] > odf.[version_num]
ORDER BY mf.[application_id], mf.[long_filename]
