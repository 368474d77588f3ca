-- The fingerprints of the applications held: the application's own name, manufacturer and version (real) and the ones its
-- fingerprint's product gives it (alias).
SELECT      f.[fingerprint_id],
            ISNULL(a.[product_name], p.[name]) AS [real_product_name], ISNULL(a.[manufacturer], p.[manufacturer]) AS [real_manufacturer],
            ISNULL(a.[version_number], p.[version]) AS [real_version_number], ISNULL(a.[version], p.[version_string]) AS [real_version_string],
            f.[files], f.[regkeys],
            p.[name] AS [alias_product_name], p.[manufacturer] AS [alias_manufacturer],
            p.[version] AS [alias_version_number], p.[version_string] AS [alias_version_string],
            f.[sticky_application_id]
FROM        [dbo].[fin_fingerprint] AS f
INNER JOIN  [dbo].[fin_product] AS p ON p.[product_id] = f.[product_id]
LEFT JOIN   [dbo].[asm_application] AS a ON a.[application_id] = f.[application_id]
WHERE       f.[sticky_application_id] IS NOT NULL
ORDER BY    [real_product_name]
