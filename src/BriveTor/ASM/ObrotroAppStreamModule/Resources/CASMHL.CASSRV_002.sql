-- CASSRV_002: services that the package registers to start with the system (Start 0, boot, or 1, system).
SELECT r.[application_id], r.[expanded_target_path] AS [expanded_key], MAX(CASE WHEN r.[name] = 'Start' THEN ISNULL(r.[value_resolved], r.[value]) END) AS [start_type],
       MAX(CASE WHEN r.[name] = 'DisplayName' THEN ISNULL(r.[value_resolved], r.[value]) END) AS [display_name],
       MAX(CASE WHEN r.[name] = 'ImagePath' THEN ISNULL(r.[value_resolved], r.[value]) END) AS [image_path]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE 'SYSTEM\CurrentControlSet\Services\%'
GROUP BY r.[application_id], r.[expanded_target_path]
HAVING MAX(CASE WHEN r.[name] = 'Start' THEN ISNULL(r.[value_resolved], r.[value]) END) IN ('#0', '#1', '0', '1')
ORDER BY r.[application_id], r.[expanded_target_path]
