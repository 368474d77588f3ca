-- W7_MSI_DEPLOY_003: files the package installs into a user's profile folders.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (mf.[target_path] LIKE '%\Users\%' OR mf.[target_path] LIKE '%\Documents and Settings\%' OR mf.[target_path] LIKE '%\AppData\%'
       OR mf.[target_path] LIKE '%\Application Data\%')
ORDER BY 1
