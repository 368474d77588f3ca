-- The places where the applications start programs through runas (or the runas verb), which UAC replaces
-- with its elevation prompt on the image ({OS_ID}): type, location and command line.
SELECT s.[application_id], 'Shortcut', s.[directory_] + '\' + s.[name], s.[target] + ' ' + ISNULL(s.[arguments], '')
FROM [dbo].[msi_shortcut] s
WHERE s.[application_id] IN ({APP_IDS}) AND (LOWER(s.[target]) LIKE '%runas%' OR LOWER(s.[arguments]) LIKE '%runas%')
UNION ALL
SELECT ca.[application_id], 'Custom action', ca.[action], ISNULL(ca.[expanded_target], ca.[target])
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS}) AND LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%runas%'
UNION ALL
SELECT r.[application_id], 'Registry', ISNULL(r.[expanded_target_path], r.[key]), ISNULL(r.[value_resolved], r.[value])
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS}) AND LOWER(ISNULL(r.[value_resolved], r.[value])) LIKE '%runas%'
ORDER BY 1, 2, 3
