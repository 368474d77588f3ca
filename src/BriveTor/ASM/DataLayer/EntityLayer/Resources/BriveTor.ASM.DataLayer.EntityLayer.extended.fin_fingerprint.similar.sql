-- The fingerprints of applications held whose file and registry counts are within a tenth of those given, closest first.
SELECT      f.[fingerprint_id], f.[product_id], f.[files], f.[regkeys], f.[application_id], f.[sticky_application_id]
FROM        [dbo].[fin_fingerprint] AS f
WHERE       f.[sticky_application_id] IS NOT NULL
AND         f.[files] BETWEEN {MIN_FILES} AND {MAX_FILES} AND f.[regkeys] BETWEEN {MIN_REGKEYS} AND {MAX_REGKEYS}
ORDER BY    ABS(f.[files] - {FILES}) + ABS(f.[regkeys] - {REGKEYS}), f.[fingerprint_id] DESC
