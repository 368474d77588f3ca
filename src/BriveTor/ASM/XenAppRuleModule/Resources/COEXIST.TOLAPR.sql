-- TOLAPR: registry values that two of the analysed applications ({APP_TIDS}) both write, other than those of the target
-- server's OS image ({OS_ID}): applications published from one server overwrite each other's settings.
SELECT a.[application_id], aa.[product_name] AS [product_one], b.[application_id] AS [conflicting_app_id], ba.[product_name] AS [product_two],
       COUNT(*) AS [conflicts], MIN(a.[expanded_target_path]) AS [sample_conflict]
FROM [dbo].[msi_registry] a
INNER JOIN [dbo].[msi_registry] b ON b.[expanded_target_path] = a.[expanded_target_path] AND b.[application_id] <> a.[application_id]
INNER JOIN [dbo].[asm_application] aa ON aa.[application_id] = a.[application_id]
INNER JOIN [dbo].[asm_application] ba ON ba.[application_id] = b.[application_id]
WHERE a.[application_id] IN ({APP_TIDS}) AND b.[application_id] IN ({APP_TIDS})
  AND NOT EXISTS (SELECT 1
                  FROM [dbo].[snap_os_regroot_regkey_regvalue] orv
                  WHERE orv.[os_id] = {OS_ID} AND orv.[expanded_path] = a.[expanded_target_path])
GROUP BY a.[application_id], aa.[product_name], b.[application_id], ba.[product_name]
ORDER BY a.[application_id], b.[application_id]
