-- ALL_001: packages that do not install per machine (their ALLUSERS property is not 1): on a Terminal Server every user
-- needs the installation.
SELECT a.[application_id], a.[product_name], a.[manufacturer], a.[version], ISNULL(a.[version_number], 0) AS [version_number],
       'ALLUSERS' AS [property], p.[value]
FROM [dbo].[asm_application] a
LEFT JOIN [dbo].[msi_property] p ON p.[application_id] = a.[application_id] AND p.[property] = 'ALLUSERS'
WHERE a.[application_id] IN ({APP_IDS}) AND ISNULL(p.[value], '') <> '1'
ORDER BY a.[application_id]
