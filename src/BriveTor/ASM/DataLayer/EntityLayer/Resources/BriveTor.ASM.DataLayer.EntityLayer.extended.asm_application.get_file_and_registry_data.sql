-- How many files and registry values each application installs.
SELECT      s.[sticky_application_id], a.[application_id], a.[product_name], a.[manufacturer], a.[version], a.[source],
            (SELECT COUNT(*) FROM [dbo].[msi_file] AS f WHERE f.[application_id] = a.[application_id]) AS [filecount],
            (SELECT COUNT(*) FROM [dbo].[msi_registry] AS r WHERE r.[application_id] = a.[application_id]) AS [registrycount]
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
WHERE       s.[sticky_application_id] IN ({APP_IDS})
ORDER BY    a.[product_name]
