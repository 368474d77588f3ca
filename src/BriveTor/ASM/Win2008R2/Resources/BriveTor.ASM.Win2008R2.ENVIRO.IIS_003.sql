-- The custom actions that run the IIS DLLs and scripts (iisext, iiscnfg, metabase scripts) of IIS 6: source, type,
-- target and action.
SELECT ca.[application_id], ca.[source], ca.[type], ISNULL(ca.[expanded_target], ca.[target]), ca.[action]
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
AND (LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%iisext%' OR LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%iiscnfg%'
     OR LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%.vbs%iis%' OR LOWER(ca.[source]) LIKE '%iis%')
ORDER BY ca.[application_id], ca.[action]
