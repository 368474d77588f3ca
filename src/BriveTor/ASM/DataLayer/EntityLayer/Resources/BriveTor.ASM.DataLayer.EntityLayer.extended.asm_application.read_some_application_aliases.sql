-- The applications with their aliases: the product their fingerprint names, where it names one.
SELECT      s.[sticky_application_id], a.[application_id], a.[product_name], a.[manufacturer], a.[version], a.[product_code],
            a.[upgrade_code], a.[package_code], a.[date_loaded], a.[source], a.[source_is_signed], a.[loaded_by], a.[import_error],
            a.[version_number], a.[captured_by_snapshot], a.[system_cached_msi], a.[source_category_id], a.[original_src_file],
            p.[product_id], p.[name] AS [real_product_name], p.[manufacturer] AS [real_manufacturer],
            p.[version_string] AS [real_version_string], p.[version] AS [real_version_number], p.[language] AS [prod_language],
            p.[product_code] AS [prod_product_code], p.[package_code] AS [prod_package_code]
FROM        [dbo].[asm_sticky_application] AS s
INNER JOIN  [dbo].[asm_application] AS a ON a.[application_id] = s.[application_id]
LEFT JOIN   [dbo].[fin_fingerprint] AS f ON f.[sticky_application_id] = s.[sticky_application_id]
LEFT JOIN   [dbo].[fin_product] AS p ON p.[product_id] = f.[product_id]
WHERE       s.[sticky_application_id] IN ({STICKY_IDS})
