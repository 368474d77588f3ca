-- W7_MSI_DEPLOY_007: files the package installs into the Windows folder itself.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[msi_component] c ON c.[application_id] = mf.[application_id] AND c.[component] = mf.[component_]
WHERE mf.[application_id] IN ({APP_IDS})
  AND c.[directory_] = 'WindowsFolder'
ORDER BY 1
