-- W7_GLOB_HCP_PROP_001: properties naming a folder by its English or localised name ({LIKE_DIRECTORY_LIST}).
SELECT DISTINCT mp.[application_id], mp.[property], mp.[value]
FROM [dbo].[msi_property] mp
WHERE mp.[application_id] IN ({APP_IDS})
  AND ({LIKE_DIRECTORY_LIST})
ORDER BY 1
