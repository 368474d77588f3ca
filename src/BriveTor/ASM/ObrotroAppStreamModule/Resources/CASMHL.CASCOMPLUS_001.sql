-- CASCOMPLUS_001: COM+ applications that the package installs (ComPlus table), with the key file of their component.
SELECT cp.[application_id], c.[component], c.[keypath], mf.[long_filename], mf.[target_path] AS [target]
FROM [dbo].[msi_complus] cp
INNER JOIN [dbo].[msi_component] c ON c.[application_id] = cp.[application_id] AND c.[component] = cp.[component_]
LEFT JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
WHERE cp.[application_id] IN ({APP_IDS})
ORDER BY cp.[application_id], c.[component]
