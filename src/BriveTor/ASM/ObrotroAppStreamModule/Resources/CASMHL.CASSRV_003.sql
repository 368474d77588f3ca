-- CASSRV_003: services whose dependencies ({OS_ID} is the target OS) are neither installed by the package nor present
-- on the target OS image.
SELECT si.[application_id], si.[name] AS [service_name], REPLACE(si.[dependencies], '[~]', '') AS [missing_dependency]
FROM [dbo].[msi_serviceinstall] si
WHERE si.[application_id] IN ({APP_IDS}) AND ISNULL(si.[dependencies], '') <> ''
  AND NOT EXISTS (SELECT 1 FROM [dbo].[msi_serviceinstall] o
                  WHERE o.[application_id] = si.[application_id] AND o.[name] = REPLACE(si.[dependencies], '[~]', ''))
  AND NOT EXISTS (SELECT 1
                  FROM [dbo].[snap_os_regroot_regkey_regvalue] orv
                  INNER JOIN [dbo].[snap_os] os ON os.[os_id] = orv.[os_id]
                  WHERE os.[name] = {OS_ID}
                    AND orv.[expanded_path] LIKE '%\SYSTEM\CurrentControlSet\Services\' + REPLACE(si.[dependencies], '[~]', '') + '%')
ORDER BY si.[application_id], si.[name]
