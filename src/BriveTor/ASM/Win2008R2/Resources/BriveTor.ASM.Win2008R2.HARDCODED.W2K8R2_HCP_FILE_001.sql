-- The files the applications install to a folder given with a drive letter: key, name, where, version.
SELECT mf.[application_id], mf.[file], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[msi_component] c ON c.[application_id] = mf.[application_id] AND c.[component] = mf.[component_]
INNER JOIN [dbo].[msi_directory] d ON d.[application_id] = c.[application_id] AND d.[directory] = c.[directory_]
WHERE mf.[application_id] IN ({APP_IDS})
AND d.[defaultdir] LIKE '%[a-zA-Z]:\%'
ORDER BY mf.[application_id], mf.[long_filename]
