-- SL_002: registry values that name the legacy profile locations (Documents and Settings, Application Data), which Windows Vista moved.
SELECT DISTINCT r.[application_id], r.[expanded_target_path], r.[value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND (r.[value] LIKE '%Documents and Settings%' OR r.[value] LIKE '%\Application Data\%' OR r.[value] LIKE '%\Local Settings\%')
ORDER BY r.[application_id]
