-- The DCOM servers the applications register (AppId table): the component of the class that names the AppId, what
-- kind of server it is (remote server, local service, DLL surrogate, run as the interactive user) and its value.
SELECT DISTINCT a.[application_id], c.[component_], x.[type], x.[detail]
FROM [dbo].[msi_appid] a
LEFT OUTER JOIN [dbo].[msi_class] c ON c.[application_id] = a.[application_id] AND c.[appid_] = a.[appid]
CROSS APPLY (SELECT 'RemoteServerName' AS [type], a.[remoteservername] AS [detail] WHERE a.[remoteservername] IS NOT NULL
             UNION ALL SELECT 'LocalService', a.[localservice] WHERE a.[localservice] IS NOT NULL
             UNION ALL SELECT 'DllSurrogate', ISNULL(NULLIF(a.[dllsurrogate], ''), 'dllhost.exe') WHERE a.[dllsurrogate] IS NOT NULL
             UNION ALL SELECT 'RunAsInteractiveUser', a.[appid] WHERE a.[runasinteractiveuser] = 1) x
WHERE a.[application_id] IN ({APP_IDS})
ORDER BY a.[application_id], c.[component_], x.[type]
