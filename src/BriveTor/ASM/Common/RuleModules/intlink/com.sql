-- com: the COM classes (CLSIDs) that the applications' registry values name which neither the application registers nor
-- the target OS ({OS_FUNC}) holds: internal links that break on {ENVIRONMENT}.
SELECT DISTINCT r.[application_id], r.[expanded_target_path] AS [registry_value], ISNULL(r.[value_resolved], r.[value]) AS [clsid]
FROM [dbo].[msi_registry] r
WHERE r.[application_id] IN ({APP_IDS})
  AND ISNULL(r.[value_resolved], r.[value]) LIKE '{________-____-____-____-____________}'
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_class] cl WHERE cl.[application_id] = r.[application_id] AND cl.[clsid] = ISNULL(r.[value_resolved], r.[value]))
  AND NOT EXISTS (SELECT 1 FROM [dbo].[snap_os_regroot_regkey_regvalue] orv
                  WHERE orv.[os_id] = {OS_FUNC} AND orv.[expanded_path] LIKE '%\CLSID\' + ISNULL(r.[value_resolved], r.[value]) + '%')
ORDER BY r.[application_id], [registry_value]
