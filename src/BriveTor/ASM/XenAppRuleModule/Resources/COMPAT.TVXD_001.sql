-- TVXD_001: virtual device drivers (.vxd, .386), which Windows NT based servers cannot load.
SELECT mf.[application_id], mf.[target_path], mf.[long_filename], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS}) AND (mf.[long_filename] LIKE '%.vxd' OR mf.[long_filename] LIKE '%.386')
ORDER BY mf.[application_id], mf.[long_filename]
