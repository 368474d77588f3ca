-- W7_MSI_DEPLOY_002: registry entries the package writes to HKEY_CURRENT_USER: a per-machine deployment gives them to the
-- installing user only.
SELECT DISTINCT r.[application_id], 'HKEY_CURRENT_USER', r.[key], r.[name]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND r.[root] = 1
ORDER BY 1
