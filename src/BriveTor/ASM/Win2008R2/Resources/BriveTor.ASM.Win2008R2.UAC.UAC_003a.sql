-- The places (shortcuts, custom actions, registry commands) where the applications start rundll32, which runs
-- with the caller's token on the image ({OS_ID}): type, location and command line.
SELECT s.[application_id], 'Shortcut', s.[directory_] + '\' + s.[name], s.[target] + ' ' + ISNULL(s.[arguments], '')
FROM [dbo].[msi_shortcut] s
WHERE s.[application_id] IN ({APP_IDS}) AND (LOWER(s.[target]) LIKE '%rundll32%' OR LOWER(s.[arguments]) LIKE '%rundll32%')
UNION ALL
SELECT ca.[application_id], 'Custom action', ca.[action], ISNULL(ca.[expanded_target], ca.[target])
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS}) AND LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%rundll32%'
UNION ALL
SELECT r.[application_id], 'Registry', ISNULL(r.[expanded_target_path], r.[key]), ISNULL(r.[value_resolved], r.[value])
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND LOWER(ISNULL(r.[value_resolved], r.[value])) LIKE '%rundll32%'
ORDER BY 1, 2, 3
