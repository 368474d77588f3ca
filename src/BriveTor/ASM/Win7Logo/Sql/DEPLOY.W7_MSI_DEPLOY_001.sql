-- W7_MSI_DEPLOY_001: registry values that name a user's profile folders: other users of the machine do not get them.
SELECT DISTINCT r.[application_id], r.[expanded_target_path]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND (r.[value] LIKE '%\Users\%' OR r.[value] LIKE '%\Documents and Settings\%' OR r.[value] LIKE '%\AppData\%')
ORDER BY 1
