-- W7_APPINIT_002: the AppInit_DLLs settings the applications write (AppInit_DLLs, LoadAppInit_DLLs, RequireSignedAppInit_DLLs)
-- on the image {OS_ID}.
SELECT DISTINCT r.[application_id], r.[expanded_target_path], r.[value_resolved]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND r.[key] LIKE '%Microsoft\Windows NT\CurrentVersion\Windows' AND r.[name] IN ('AppInit_DLLs', 'LoadAppInit_DLLs', 'RequireSignedAppInit_DLLs')
ORDER BY r.[application_id]
