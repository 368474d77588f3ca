-- CASGAC_001: .NET assemblies that the package installs into the global assembly cache (MsiAssembly without File_Application).
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number], ma.[component_]
FROM [dbo].[msi_msiassembly] ma
INNER JOIN [dbo].[msi_component] c ON c.[application_id] = ma.[application_id] AND c.[component] = ma.[component_]
INNER JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
WHERE ma.[application_id] IN ({APP_IDS}) AND ISNULL(ma.[file_application], '') = '' AND ISNULL(ma.[attributes], 0) = 0
ORDER BY mf.[application_id], mf.[long_filename]
