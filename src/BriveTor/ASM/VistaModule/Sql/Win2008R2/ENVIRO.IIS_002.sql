-- IIS_002: custom actions that configure IIS through the IIS 6 administration scripts or the metabase (adsutil, iisweb, iisvdir).
SELECT DISTINCT ca.[application_id], ca.[action], ca.[target]
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
  AND (ca.[target] LIKE '%adsutil%' OR ca.[target] LIKE '%iisweb%' OR ca.[target] LIKE '%iisvdir%' OR ca.[target] LIKE '%IIS://%' OR ca.[target] LIKE '%metabase%')
ORDER BY ca.[application_id]
