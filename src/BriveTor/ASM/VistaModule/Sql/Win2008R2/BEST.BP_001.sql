-- BP_001: applications whose installation package is signed.
SELECT a.[application_id], a.[product_name], a.[manufacturer], a.[version], a.[version_number], a.[source]
FROM [dbo].[asm_application] a
WHERE a.[application_id] IN ({APP_IDS})
  AND a.[source_is_signed] = 1
ORDER BY a.[application_id]
