-- W7_OFF_PLGN_002: Office registry keys the applications write outside the documented add-in keys.
SELECT DISTINCT r.[application_id], r.[expanded_target_path], r.[value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND r.[key] LIKE 'Software\Microsoft\Office\%' AND r.[key] NOT LIKE '%\Addins\%' AND r.[key] NOT LIKE '%\User Settings\%'
ORDER BY r.[application_id]
