-- IIS_003: custom actions in IIS DLLs and VBScript (the IIS 6 administration objects), with their type.
SELECT DISTINCT ca.[application_id], ca.[source], ca.[type], ca.[target], ca.[action]
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
  AND (ca.[source] LIKE '%iis%' OR ca.[target] LIKE '%iis%') AND (ca.[type] & 7) IN (1, 6)
ORDER BY ca.[application_id]
