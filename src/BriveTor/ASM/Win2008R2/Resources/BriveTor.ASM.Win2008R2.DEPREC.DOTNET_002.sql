-- The .NET assemblies that reference the 2.0/3.x framework assemblies the server does not install by default.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[version], mf.[version_number], mf.[target_path], ref.[fullname]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_dotnet_reference] ref ON ref.[fileinfo_id] = af.[fileinfo_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND (ref.[fullname] LIKE 'PresentationFramework,%' OR ref.[fullname] LIKE 'System.ServiceModel,%'
     OR ref.[fullname] LIKE 'System.Workflow.%' OR ref.[fullname] LIKE 'WindowsBase,%')
ORDER BY mf.[application_id], mf.[long_filename]
