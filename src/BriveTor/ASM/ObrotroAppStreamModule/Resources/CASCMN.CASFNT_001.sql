-- CASFNT_001: fonts that the package installs (Font table), which have to be installed on the client.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_font] f
INNER JOIN [dbo].[msi_file] mf ON mf.[application_id] = f.[application_id] AND mf.[file] = f.[file_]
WHERE f.[application_id] IN ({APP_IDS})
ORDER BY mf.[application_id], mf.[long_filename]
