-- CASCMN_003: registry keys that the application shares with other applications: for each other application, one of
-- the keys and how many there are.
SELECT a.[application_id], oa.[product_name], MIN(a.[key]) AS [key], oa.[version], COUNT(*) AS [count]
FROM [dbo].[msi_registry] a
INNER JOIN [dbo].[msi_registry] b ON b.[expanded_target_path] = a.[expanded_target_path] AND b.[application_id] <> a.[application_id]
INNER JOIN [dbo].[asm_application] oa ON oa.[application_id] = b.[application_id]
WHERE a.[application_id] IN ({APP_IDS})
GROUP BY a.[application_id], oa.[application_id], oa.[product_name], oa.[version]
ORDER BY a.[application_id]
