-- W7_GLOB_HCP_FILE_001: files installed to a folder named by its English or localised name ({LIKE_DIRECTORY_LIST}).
SELECT DISTINCT mf.[application_id], mf.[file], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND ({LIKE_DIRECTORY_LIST})
ORDER BY mf.[application_id]
