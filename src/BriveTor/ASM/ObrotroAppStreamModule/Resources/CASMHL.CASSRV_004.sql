-- CASSRV_004: drivers that the package registers as services (Type 1, kernel driver, or 2, file system driver).
SELECT r.[application_id], r.[expanded_target_path] AS [expanded_key], MAX(CASE WHEN r.[name] = 'Type' THEN ISNULL(r.[value_resolved], r.[value]) END) AS [service_type],
       MAX(CASE WHEN r.[name] = 'DisplayName' THEN ISNULL(r.[value_resolved], r.[value]) END) AS [display_name],
       MAX(CASE WHEN r.[name] = 'ImagePath' THEN ISNULL(r.[value_resolved], r.[value]) END) AS [image_path]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE 'SYSTEM\CurrentControlSet\Services\%'
GROUP BY r.[application_id], r.[expanded_target_path]
HAVING MAX(CASE WHEN r.[name] = 'Type' THEN ISNULL(r.[value_resolved], r.[value]) END) IN ('#1', '#2', '1', '2')
ORDER BY r.[application_id], r.[expanded_target_path]
