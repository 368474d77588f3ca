-- SL_001: folders the applications install into under the legacy profile locations (Documents and Settings, Application Data),
-- which Windows Vista moved.
SELECT DISTINCT mf.[application_id], mf.[target_path]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (mf.[target_path] LIKE '%\Documents and Settings\%' OR mf.[target_path] LIKE '%\Application Data\%' OR mf.[target_path] LIKE '%\Local Settings\%')
ORDER BY mf.[application_id]
