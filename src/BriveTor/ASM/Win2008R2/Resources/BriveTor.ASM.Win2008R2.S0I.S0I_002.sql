-- The interactive services the applications install (SERVICE_INTERACTIVE_PROCESS), which Session 0 isolation
-- keeps from the user's desktop: display name, the service's file, type and description.
SELECT DISTINCT s.[application_id], s.[displayname], mf.[filename], s.[servicetype], s.[description]
FROM [dbo].[msi_serviceinstall] s
LEFT OUTER JOIN [dbo].[msi_component] c ON c.[application_id] = s.[application_id] AND c.[component] = s.[component_]
LEFT OUTER JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
WHERE s.[application_id] IN ({APP_IDS})
AND (s.[servicetype] & 0x100) <> 0
ORDER BY s.[application_id], s.[displayname]
