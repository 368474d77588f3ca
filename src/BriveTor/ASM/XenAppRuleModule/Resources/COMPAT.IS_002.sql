-- IS_002: services that the package installs as interactive (ServiceType with SERVICE_INTERACTIVE_PROCESS, 0x100), with
-- the key file of their component.
SELECT si.[application_id], si.[displayname], ISNULL(mf.[filename], si.[name]) AS [filename], si.[servicetype], si.[description]
FROM [dbo].[msi_serviceinstall] si
LEFT JOIN [dbo].[msi_component] c ON c.[application_id] = si.[application_id] AND c.[component] = si.[component_]
LEFT JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
WHERE si.[application_id] IN ({APP_IDS}) AND (ISNULL(si.[servicetype], 0) & 256) <> 0
ORDER BY si.[application_id], si.[displayname]
