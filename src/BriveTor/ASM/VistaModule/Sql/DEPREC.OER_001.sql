-- OER_001: registry values that configure error reporting (Dr. Watson AeDebug, PCHealth error reporting), which Windows Error
-- Reporting replaced in Windows Vista.
SELECT DISTINCT r.[application_id], r.[expanded_target_path], r.[value], r.[value_resolved]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND (r.[key] LIKE '%Microsoft\Windows NT\CurrentVersion\AeDebug%' OR r.[key] LIKE '%Microsoft\PCHealth\ErrorReporting%' OR r.[key] LIKE '%Microsoft\DrWatson%')
ORDER BY r.[application_id]
