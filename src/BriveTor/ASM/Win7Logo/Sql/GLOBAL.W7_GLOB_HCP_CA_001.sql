-- W7_GLOB_HCP_CA_001: custom actions whose target names a folder by its English or localised name ({LIKE_DIRECTORY_LIST}).
SELECT DISTINCT ca.[application_id], ca.[action], ca.[target], ca.[source]
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
  AND ({LIKE_DIRECTORY_LIST})
ORDER BY ca.[application_id]
