-- The applications whose installation package is not signed (no Authenticode signature on the source).
SELECT a.[application_id], a.[product_name], a.[manufacturer], a.[version], a.[version_number], a.[source]
FROM [dbo].[asm_application] a
WHERE a.[application_id] IN ({APP_IDS})
AND ISNULL(a.[source_is_signed], 0) = 0
ORDER BY a.[application_id]
