-- dcomsvr: the DCOM server settings of the applications' classes (AppId RemoteServerName, LocalService, RunAsInteractiveUser,
-- ActivateAtStorage): the component, the setting and its value.
SELECT DISTINCT cl.[application_id], cl.[component_], s.[type], s.[detail]
FROM [dbo].[msi_class] cl
INNER JOIN [dbo].[msi_appid] ap ON ap.[application_id] = cl.[application_id] AND ap.[appid] = cl.[appid_]
CROSS APPLY (SELECT 'RemoteServerName' AS [type], ap.[remoteservername] AS [detail] WHERE ap.[remoteservername] IS NOT NULL
             UNION ALL SELECT 'LocalService', ap.[localservice] WHERE ap.[localservice] IS NOT NULL
             UNION ALL SELECT 'RunAsInteractiveUser', 'yes' WHERE ap.[runasinteractiveuser] = 1
             UNION ALL SELECT 'ActivateAtStorage', 'yes' WHERE ap.[activateatstorage] = 1) s
WHERE cl.[application_id] IN ({APP_IDS})
ORDER BY cl.[application_id], cl.[component_]
