-- CC_054: files that two applications install to the same path from different components or in different versions.
-- A row for each application and each application it conflicts with: the number of conflicting resources and the
-- conflicting application's details.
SELECT c.[application_id], c.[conflicting_application_id], COUNT(*) AS [count],
       app.[product_name], app.[version], app.[version_number], app.[manufacturer], app.[source]
FROM (
    SELECT ca.[application_id], cb.[application_id] AS [conflicting_application_id]
    FROM [dbo].[msi_file] ra
    INNER JOIN [dbo].[msi_component] ca ON ca.[application_id] = ra.[application_id] AND ca.[component] = ra.[component_]
    INNER JOIN [dbo].[msi_file] rb ON rb.[target_path] = ra.[target_path] AND rb.[long_filename] = ra.[long_filename] AND rb.[application_id] <> ra.[application_id]
    INNER JOIN [dbo].[msi_component] cb ON cb.[application_id] = rb.[application_id] AND cb.[component] = rb.[component_]
    WHERE (cb.[componentid] <> ca.[componentid] OR ISNULL(rb.[version], '') <> ISNULL(ra.[version], ''))
) c
INNER JOIN [dbo].[asm_application] app ON app.[application_id] = c.[conflicting_application_id]
GROUP BY c.[application_id], c.[conflicting_application_id], app.[product_name], app.[version], app.[version_number], app.[manufacturer], app.[source]
ORDER BY c.[application_id], c.[conflicting_application_id]
