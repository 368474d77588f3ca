-- CASCMN_004: ODBC data sources that the application shares with other applications: for each other application, one
-- of the data sources and how many there are.
SELECT a.[application_id], oa.[product_name], oa.[source], MIN(a.[datasource]) AS [data_source], oa.[version], COUNT(*) AS [count]
FROM [dbo].[msi_odbcdatasource] a
INNER JOIN [dbo].[msi_odbcdatasource] b ON b.[datasource] = a.[datasource] AND b.[application_id] <> a.[application_id]
INNER JOIN [dbo].[asm_application] oa ON oa.[application_id] = b.[application_id]
WHERE a.[application_id] IN ({APP_IDS})
GROUP BY a.[application_id], oa.[application_id], oa.[product_name], oa.[source], oa.[version]
ORDER BY a.[application_id]
