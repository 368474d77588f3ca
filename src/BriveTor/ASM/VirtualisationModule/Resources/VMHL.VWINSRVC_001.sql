-- VWINSRVC_001: Windows services that the package installs (ServiceInstall): their display name, the account they run
-- as, their description and the MSI table; App-V does not virtualise services.
SELECT si.[application_id], si.[displayname], ISNULL(si.[startname], 'LocalSystem') AS [startname], si.[description], 'ServiceInstall' AS [MSI_table]
FROM [dbo].[msi_serviceinstall] si
WHERE si.[application_id] IN ({APP_IDS})
ORDER BY si.[application_id], si.[displayname]
