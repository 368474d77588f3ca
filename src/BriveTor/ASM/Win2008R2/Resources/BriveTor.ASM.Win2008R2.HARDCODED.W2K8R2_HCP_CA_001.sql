-- The custom actions whose target or source holds a drive letter path: action, target and source.
SELECT ca.[application_id], ca.[action], ISNULL(ca.[expanded_target], ca.[target]), ca.[source]
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
AND (ca.[target] LIKE '%[a-zA-Z]:\%' OR ca.[source] LIKE '%[a-zA-Z]:\%')
ORDER BY ca.[application_id], ca.[action]
