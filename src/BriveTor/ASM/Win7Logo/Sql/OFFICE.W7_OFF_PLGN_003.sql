-- W7_OFF_PLGN_003: Office registry values holding data that does not move with the user or the platform (paths).
SELECT DISTINCT r.[application_id], r.[key], r.[value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND r.[key] LIKE 'Software\Microsoft\Office\%' AND r.[value] LIKE '%[A-Za-z]:\%'
ORDER BY r.[application_id]
