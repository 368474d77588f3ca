-- CC_068_NSNP: INI file entries (file, section and key) that two applications write with different values (both components non-shared and non-permanent).
-- A row for each application and each application it conflicts with: the number of conflicting resources and the
-- conflicting application's details.
SELECT c.[application_id], c.[conflicting_application_id], COUNT(*) AS [count],
       app.[product_name], app.[version], app.[version_number], app.[manufacturer], app.[source]
FROM (
    SELECT ca.[application_id], cb.[application_id] AS [conflicting_application_id]
    FROM [dbo].[msi_inifile] ra
    INNER JOIN [dbo].[msi_component] ca ON ca.[application_id] = ra.[application_id] AND ca.[component] = ra.[component_]
    LEFT JOIN [dbo].[msi_directory] da ON da.[application_id] = ra.[application_id] AND da.[directory] = ra.[dirproperty]
    INNER JOIN [dbo].[msi_inifile] rb ON rb.[filename] = ra.[filename] AND rb.[section] = ra.[section] AND rb.[key] = ra.[key] AND rb.[application_id] <> ra.[application_id]
    LEFT JOIN [dbo].[msi_directory] db ON db.[application_id] = rb.[application_id] AND db.[directory] = rb.[dirproperty]
    INNER JOIN [dbo].[msi_component] cb ON cb.[application_id] = rb.[application_id] AND cb.[component] = rb.[component_]
    WHERE ISNULL(db.[target_path], ISNULL(rb.[dirproperty], '')) = ISNULL(da.[target_path], ISNULL(ra.[dirproperty], ''))
      AND ISNULL(rb.[value], '') <> ISNULL(ra.[value], '') AND cb.[componentid] <> ca.[componentid] AND (ISNULL(ca.[attributes], 0) & 8) = 0 AND (ISNULL(cb.[attributes], 0) & 8) = 0 AND (ISNULL(ca.[attributes], 0) & 16) = 0 AND (ISNULL(cb.[attributes], 0) & 16) = 0
) c
INNER JOIN [dbo].[asm_application] app ON app.[application_id] = c.[conflicting_application_id]
GROUP BY c.[application_id], c.[conflicting_application_id], app.[product_name], app.[version], app.[version_number], app.[manufacturer], app.[source]
ORDER BY c.[application_id], c.[conflicting_application_id]
