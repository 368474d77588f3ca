-- UAC_003a: custom actions and shortcuts that run rundll32 (the image {OS_ID} runs them with the user's token under UAC).
SELECT ca.[application_id], 'CustomAction', ca.[action], ISNULL(ca.[expanded_target], ca.[target])
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS}) AND ISNULL(ca.[expanded_target], ca.[target]) LIKE '%rundll32%'
UNION
SELECT sc.[application_id], 'Shortcut', sc.[shortcut], sc.[target] + ' ' + ISNULL(sc.[arguments], '')
FROM [dbo].[msi_shortcut] sc
WHERE sc.[application_id] IN ({APP_IDS}) AND (sc.[target] LIKE '%rundll32%' OR sc.[arguments] LIKE '%rundll32%')
ORDER BY 1
