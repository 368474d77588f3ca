-- CC_051_SNPSP: components of two applications that install the same key path under different component codes (the component shared, non-permanent, the conflicting one shared, permanent).
-- A row for each application and each application it conflicts with: the number of conflicting resources and the
-- conflicting application's details.
SELECT c.[application_id], c.[conflicting_application_id], COUNT(*) AS [count],
       app.[product_name], app.[version], app.[version_number], app.[manufacturer], app.[source]
FROM (
    SELECT ca.[application_id], cb.[application_id] AS [conflicting_application_id]
    FROM [dbo].[msi_component] ca
    INNER JOIN [dbo].[msi_component] cb ON cb.[key_path] = ca.[key_path] AND cb.[application_id] <> ca.[application_id]
    WHERE ca.[key_path] <> '' AND cb.[componentid] <> ca.[componentid] AND (ISNULL(ca.[attributes], 0) & 8) <> 0 AND (ISNULL(ca.[attributes], 0) & 16) = 0 AND (ISNULL(cb.[attributes], 0) & 8) <> 0 AND (ISNULL(cb.[attributes], 0) & 16) <> 0
) c
INNER JOIN [dbo].[asm_application] app ON app.[application_id] = c.[conflicting_application_id]
GROUP BY c.[application_id], c.[conflicting_application_id], app.[product_name], app.[version], app.[version_number], app.[manufacturer], app.[source]
ORDER BY c.[application_id], c.[conflicting_application_id]
