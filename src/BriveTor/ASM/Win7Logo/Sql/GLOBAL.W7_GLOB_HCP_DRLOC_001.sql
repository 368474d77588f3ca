-- W7_GLOB_HCP_DRLOC_001: directory searches on a folder named by its English or localised name ({LIKE_DIRECTORY_LIST}).
SELECT DISTINCT drloc.[application_id], drloc.[signature_], drloc.[path]
FROM [dbo].[msi_drlocator] drloc
WHERE drloc.[application_id] IN ({APP_IDS})
  AND ({LIKE_DIRECTORY_LIST})
ORDER BY 1
