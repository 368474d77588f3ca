-- The fingerprint's product (the application's alias) takes the name, manufacturer and version given.
UPDATE      p
SET         p.[name] = N'{PRODUCT_NAME}', p.[manufacturer] = N'{MANUFACTURER}', p.[version_string] = N'{VERSION_STRING}', p.[version] = {VERSION_NUMBER}
FROM        [dbo].[fin_product] AS p
INNER JOIN  [dbo].[fin_fingerprint] AS f ON f.[product_id] = p.[product_id]
WHERE       f.[fingerprint_id] = {FP_ID}
