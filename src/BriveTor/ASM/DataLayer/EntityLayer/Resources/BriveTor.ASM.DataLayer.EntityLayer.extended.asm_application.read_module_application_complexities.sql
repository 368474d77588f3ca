-- Each application's complexity from the files and registry values it installs: Simple, Medium or Complex.
SELECT      c.[app_sid], c.[product_name], c.[manufacturer], c.[version], c.[original_src_file], c.[files], c.[regkeys],
            CASE WHEN c.[files] + c.[regkeys] < 500 THEN N'Simple' WHEN c.[files] + c.[regkeys] < 5000 THEN N'Medium' ELSE N'Complex' END AS [complexity]
FROM        (
            SELECT  s.[sticky_application_id] AS [app_sid], a.[product_name], a.[manufacturer], a.[version],
                    ISNULL(a.[original_src_file], a.[source]) AS [original_src_file],
                    (SELECT COUNT(*) FROM [dbo].[msi_file] AS f WHERE f.[application_id] = a.[application_id]) AS [files],
                    (SELECT COUNT(*) FROM [dbo].[msi_registry] AS r WHERE r.[application_id] = a.[application_id]) AS [regkeys]
            FROM    [dbo].[asm_sticky_application] AS s
            INNER JOIN [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
            WHERE   s.[sticky_application_id] IN ({APP_SIDS})
            ) AS c
ORDER BY    c.[product_name]
