-- CASAS_001: Active Setup components, which run once for each user at logon, outside the streaming profile.
SELECT r.[application_id], CAST(r.[root] AS nvarchar(10)) AS [root], r.[key], ISNULL(r.[value_resolved], r.[value]) AS [resolved_value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[key] LIKE '%Microsoft\Active Setup\Installed Components\%'
ORDER BY r.[application_id], r.[key]
