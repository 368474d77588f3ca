-- dcomsvr: the DCOM servers the applications register: AppIds with a remote server, service, surrogate or identity, and the
-- AppID registry values that configure them.
SELECT cl.[application_id], cl.[component_], 'AppId',
    ap.[appid] + ISNULL(' RemoteServerName=' + ap.[remoteservername], '') + ISNULL(' LocalService=' + ap.[localservice], '')
    + ISNULL(' DllSurrogate=' + ap.[dllsurrogate], '') + CASE WHEN ap.[runasinteractiveuser] = 1 THEN ' RunAs=Interactive User' ELSE '' END
FROM [dbo].[msi_appid] ap
INNER JOIN [dbo].[msi_class] cl ON cl.[application_id] = ap.[application_id] AND cl.[appid_] = ap.[appid]
WHERE ap.[application_id] IN ({APP_IDS})
UNION
SELECT r.[application_id], r.[component_], 'Registry', r.[key] + '\' + r.[name] + '=' + ISNULL(r.[value], '')
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND r.[key] LIKE 'AppID\%'
  AND r.[name] IN ('LocalService', 'DllSurrogate', 'RemoteServerName', 'RunAs', 'LaunchPermission', 'AccessPermission', 'AuthenticationLevel')
ORDER BY 1
