-- VFTA_002: shell verbs (open, print, ...) that the package registers for its file types.
SELECT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value]) AS [value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE '%\shell\%\command'
ORDER BY r.[application_id], r.[expanded_target_path]
