-- AllAppsQuery: the applications {%APP_SIDS%} (sticky ids) with their names, manufacturers, versions and states.
SELECT      s.[sticky_application_id], a.[application_id], a.[product_name], a.[manufacturer], a.[version],
            st.[sticky_application_state] AS [app_state]
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
LEFT JOIN   [dbo].[asm_sticky_application_state] AS st ON st.[sticky_application_state_id] = s.[sticky_application_state_id]
WHERE       s.[sticky_application_id] IN ({%APP_SIDS%})
ORDER BY    a.[product_name], a.[version]
