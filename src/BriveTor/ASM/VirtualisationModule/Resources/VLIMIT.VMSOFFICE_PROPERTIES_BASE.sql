-- VMSOFFICE_003/004: registry values that the package writes under the keys of Microsoft Office {COMPONENT_YEAR}
-- (Office\{COMPONENT_VERSION}.0).
SELECT r.[application_id], r.[expanded_target_path], ISNULL(r.[value_resolved], r.[value]) AS [value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE '%Microsoft\Office\{COMPONENT_VERSION}.0\%'
ORDER BY r.[application_id], r.[expanded_target_path]
