-- The application identities an unresolved fingerprint may be: those whose file and registry counts are within a tenth
-- of its own, closest first (id, name, manufacturer, version, file and registry counts, source).
SELECT      f.[fingerprint_id], p.[name], p.[manufacturer], p.[version], f.[files], f.[regkeys], ISNULL(a.[source], N'') AS [source]
FROM        [dbo].[fin_fingerprint] AS f
INNER JOIN  [dbo].[fin_product] AS p ON p.[product_id] = f.[product_id]
LEFT JOIN   [dbo].[asm_application] AS a ON a.[application_id] = f.[application_id]
WHERE       f.[sticky_application_id] IS NOT NULL
AND         f.[files] BETWEEN {MIN_FILES} AND {MAX_FILES} AND f.[regkeys] BETWEEN {MIN_REGKEYS} AND {MAX_REGKEYS}
ORDER BY    ABS(f.[files] - {FILES}) + ABS(f.[regkeys] - {REGKEYS}), f.[fingerprint_id] DESC
