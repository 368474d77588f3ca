-- The custom actions that configure IIS through its version 6 interfaces (adsutil, iisweb, iisvdir, IIS:// ADSI
-- paths): action and target.
SELECT ca.[application_id], ca.[action], ISNULL(ca.[expanded_target], ca.[target])
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
AND (LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%adsutil%' OR LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%iisweb%'
     OR LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%iisvdir%' OR LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%iis://%')
ORDER BY ca.[application_id], ca.[action]
