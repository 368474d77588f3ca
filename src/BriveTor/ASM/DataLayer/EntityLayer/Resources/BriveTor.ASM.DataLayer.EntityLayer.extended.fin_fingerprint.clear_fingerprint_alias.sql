-- The fingerprint's product (the application's alias) takes back the application's own name, manufacturer and version.
UPDATE      p
SET         p.[name] = a.[product_name], p.[manufacturer] = a.[manufacturer], p.[version_string] = a.[version], p.[version] = a.[version_number]
FROM        [dbo].[fin_product] AS p
INNER JOIN  [dbo].[fin_fingerprint] AS f ON f.[product_id] = p.[product_id]
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = f.[application_id]
WHERE       f.[fingerprint_id] = {FP_ID}
