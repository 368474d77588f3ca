-- VFTA_001: file type associations that the package registers (HKEY_CLASSES_ROOT\.<extension>).
SELECT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value]) AS [value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[root] IN (0, -1) AND r.[key] LIKE '.%'
ORDER BY r.[application_id], r.[expanded_target_path]
