-- UAC_003b: registry entries that run rundll32 (Run keys, verbs) on the image {OS_ID}.
SELECT r.[application_id], 'Registry', r.[key] + '\' + ISNULL(r.[name], ''), r.[value]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND r.[value] LIKE '%rundll32%'
ORDER BY r.[application_id]
