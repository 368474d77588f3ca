-- CC_073_NSNP: type libraries (LIBID and language) that components of two applications both register (both components non-shared and non-permanent).
-- A row for each application and each application it conflicts with: the number of conflicting resources and the
-- conflicting application's details.
SELECT c.[application_id], c.[conflicting_application_id], COUNT(*) AS [count],
       app.[product_name], app.[version], app.[version_number], app.[manufacturer], app.[source]
FROM (
    SELECT ca.[application_id], cb.[application_id] AS [conflicting_application_id]
    FROM [dbo].[msi_typelib] ra
    INNER JOIN [dbo].[msi_component] ca ON ca.[application_id] = ra.[application_id] AND ca.[component] = ra.[component_]
    INNER JOIN [dbo].[msi_typelib] rb ON rb.[libid] = ra.[libid] AND ISNULL(rb.[language], 0) = ISNULL(ra.[language], 0) AND rb.[application_id] <> ra.[application_id]
    INNER JOIN [dbo].[msi_component] cb ON cb.[application_id] = rb.[application_id] AND cb.[component] = rb.[component_]
    WHERE cb.[componentid] <> ca.[componentid] AND (ISNULL(ca.[attributes], 0) & 8) = 0 AND (ISNULL(cb.[attributes], 0) & 8) = 0 AND (ISNULL(ca.[attributes], 0) & 16) = 0 AND (ISNULL(cb.[attributes], 0) & 16) = 0
) c
INNER JOIN [dbo].[asm_application] app ON app.[application_id] = c.[conflicting_application_id]
GROUP BY c.[application_id], c.[conflicting_application_id], app.[product_name], app.[version], app.[version_number], app.[manufacturer], app.[source]
ORDER BY c.[application_id], c.[conflicting_application_id]
