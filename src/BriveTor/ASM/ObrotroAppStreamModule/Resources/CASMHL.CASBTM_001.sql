-- CASBTM_001: Internet Explorer toolbars and menu extensions that the package registers.
SELECT r.[application_id], r.[root], r.[key], ISNULL(r.[value_resolved], r.[value]) AS [value_resolved]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND (r.[key] LIKE '%Microsoft\Internet Explorer\Toolbar%' OR r.[key] LIKE '%Microsoft\Internet Explorer\MenuExt%' OR r.[key] LIKE '%Microsoft\Internet Explorer\Extensions%')
ORDER BY r.[application_id], r.[key]
