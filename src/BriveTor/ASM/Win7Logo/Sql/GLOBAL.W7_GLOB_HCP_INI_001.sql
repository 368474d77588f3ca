-- W7_GLOB_HCP_INI_001: INI entries naming a folder by its English or localised name ({LIKE_DIRECTORY_LIST}).
SELECT DISTINCT ini.[application_id], ini.[filename], ini.[section], ini.[key], ini.[value]
FROM [dbo].[msi_inifile] ini
WHERE ini.[application_id] IN ({APP_IDS})
  AND ({LIKE_DIRECTORY_LIST})
ORDER BY ini.[application_id]
