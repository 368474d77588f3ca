-- CAS64_002: 64-bit packages (the platform of their summary information is x64 or Intel64).
SELECT a.[application_id], a.[product_name], a.[manufacturer], a.[version], a.[source]
FROM [dbo].[asm_application] a
INNER JOIN [dbo].[msi_summaryinformation] si ON si.[application_id] = a.[application_id]
WHERE a.[application_id] IN ({APP_IDS}) AND (si.[template] LIKE 'x64%' OR si.[template] LIKE 'Intel64%' OR si.[template] LIKE 'AMD64%')
ORDER BY a.[application_id]
