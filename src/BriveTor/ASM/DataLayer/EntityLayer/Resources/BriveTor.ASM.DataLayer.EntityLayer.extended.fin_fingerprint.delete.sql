-- Removes the fingerprints with their file and registry links and the products no other fingerprint names.
DECLARE @products TABLE ([product_id] INT)
INSERT INTO @products SELECT [product_id] FROM [dbo].[fin_fingerprint] WHERE [fingerprint_id] IN ({FINGERPRINT_IDS})

DELETE FROM [dbo].[fin_fingerprint_file] WHERE [fingerprint_id] IN ({FINGERPRINT_IDS})
DELETE FROM [dbo].[fin_fingerprint_regkey] WHERE [fingerprint_id] IN ({FINGERPRINT_IDS})
DELETE FROM [dbo].[fin_fingerprint] WHERE [fingerprint_id] IN ({FINGERPRINT_IDS})
DELETE FROM [dbo].[fin_product] WHERE [product_id] IN (SELECT [product_id] FROM @products)
AND [product_id] NOT IN (SELECT [product_id] FROM [dbo].[fin_fingerprint] WHERE [product_id] IS NOT NULL)
