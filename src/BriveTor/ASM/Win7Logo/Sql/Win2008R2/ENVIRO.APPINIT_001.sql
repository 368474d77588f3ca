-- W7_APPINIT_001: the DLLs the applications add to AppInit_DLLs (the rule checks their signatures; the image {OS_ID}
-- loads only signed AppInit DLLs).
SELECT DISTINCT r.[application_id], r.[value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND r.[key] LIKE '%Microsoft\Windows NT\CurrentVersion\Windows' AND r.[name] = 'AppInit_DLLs'
ORDER BY r.[application_id]
