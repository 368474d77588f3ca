-- W7_OFF_PLGN_001: the Office registry keys the applications expect (their add-in registrations under Software\Microsoft\Office).
SELECT DISTINCT r.[application_id], r.[expanded_target_path], r.[value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND r.[key] LIKE 'Software\Microsoft\Office\%\Addins\%'
ORDER BY r.[application_id]
