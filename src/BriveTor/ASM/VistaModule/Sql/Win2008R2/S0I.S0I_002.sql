-- S0I_002: services the applications install as interactive (SERVICE_INTERACTIVE_PROCESS): Windows Vista runs services in
-- session 0, away from the user's desktop.
SELECT DISTINCT si.[application_id], si.[displayname], mf.[long_filename], si.[servicetype], si.[description]
FROM [dbo].[msi_serviceinstall] si
LEFT OUTER JOIN [dbo].[msi_component] c ON c.[application_id] = si.[application_id] AND c.[component] = si.[component_]
LEFT OUTER JOIN [dbo].[msi_file] mf ON mf.[application_id] = c.[application_id] AND mf.[file] = c.[keypath]
WHERE si.[application_id] IN ({APP_IDS})
  AND (si.[servicetype] & 256) = 256
ORDER BY si.[application_id]
