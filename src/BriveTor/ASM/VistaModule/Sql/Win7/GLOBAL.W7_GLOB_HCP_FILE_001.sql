-- HCP_FILE_001: files the applications install to hard-coded paths or the localised folder names ({LIKE_DIRECTORY_LIST}).
SELECT DISTINCT mf.[application_id], mf.[file], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[msi_component] c ON c.[application_id] = mf.[application_id] AND c.[component] = mf.[component_]
INNER JOIN [dbo].[msi_directory] d ON d.[application_id] = c.[application_id] AND d.[directory] = c.[directory_]
WHERE mf.[application_id] IN ({APP_IDS})
  AND ((d.[defaultdir] LIKE '%[A-Za-z]:\%' OR d.[defaultdir] LIKE '%\Program Files\%' OR d.[defaultdir] LIKE '%\WINDOWS\%' OR d.[defaultdir] LIKE '%\WINNT\%' OR d.[defaultdir] LIKE '%\Documents and Settings\%') OR {LIKE_DIRECTORY_LIST})
ORDER BY mf.[application_id]
