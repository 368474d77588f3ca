-- HCP_DRLOC_001: directory searches (DrLocator) on hard-coded paths, or on the localised folder names ({LIKE_DIRECTORY_LIST}).
SELECT DISTINCT drloc.[application_id], drloc.[signature_], drloc.[path]
FROM [dbo].[msi_drlocator] drloc
WHERE drloc.[application_id] IN ({APP_IDS})
  AND ((drloc.[path] LIKE '%[A-Za-z]:\%' OR drloc.[path] LIKE '%\Program Files\%' OR drloc.[path] LIKE '%\WINDOWS\%' OR drloc.[path] LIKE '%\WINNT\%' OR drloc.[path] LIKE '%\Documents and Settings\%') OR {LIKE_DIRECTORY_LIST})
ORDER BY 1
