-- The fingerprints of loaded applications that have no application identity (sticky application) yet: id, name,
-- manufacturer, version, file and registry counts, source.
SELECT      f.[fingerprint_id], a.[product_name], a.[manufacturer], ISNULL(a.[version_number], 0) AS [version_number],
            f.[files], f.[regkeys], ISNULL(a.[source], N'') AS [source]
FROM        [dbo].[fin_fingerprint] AS f
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = f.[application_id]
WHERE       f.[sticky_application_id] IS NULL
ORDER BY    a.[product_name]
