-- CASSRV_001: services that the package installs (ServiceInstall), which a streamed application cannot install.
SELECT si.[application_id], si.[displayname], ISNULL(mf.[long_filename], si.[name]) AS [filename], CAST(si.[starttype] AS nvarchar(10)) AS [start_type], si.[description]
FROM [dbo].[msi_serviceinstall] si
LEFT JOIN [dbo].[msi_component] c ON c.[application_id] = si.[application_id] AND c.[component] = si.[component_]
LEFT JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
WHERE si.[application_id] IN ({APP_IDS})
ORDER BY si.[application_id], si.[displayname]
