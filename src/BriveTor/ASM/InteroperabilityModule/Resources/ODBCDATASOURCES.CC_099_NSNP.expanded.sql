-- CC_099_NSNP: the ODBC data sources of the same name that two applications both install (both components non-shared and non-permanent): those of application {APPLICATION_ID} against the applications {CONFLICTING_APP_IDS}.
SELECT ca.[componentid] AS [Current Component ID],
       ca.[component] AS [Current Component],
       ca.[key_path] AS [Current KeyPath],
       ra.[datasource] AS [Shared Data Source],
       app.[product_name] AS [Conflicting Product Name],
       cb.[componentid] AS [Conflicting Component ID],
       cb.[component] AS [Conflicting Component],
       cb.[key_path] AS [Conflicting KeyPath],
       cb.[application_id] AS [conflicting_application_id]
FROM [dbo].[msi_odbcdatasource] ra
INNER JOIN [dbo].[msi_component] ca ON ca.[application_id] = ra.[application_id] AND ca.[component] = ra.[component_]
INNER JOIN [dbo].[msi_odbcdatasource] rb ON rb.[datasource] = ra.[datasource] AND rb.[application_id] <> ra.[application_id]
INNER JOIN [dbo].[msi_component] cb ON cb.[application_id] = rb.[application_id] AND cb.[component] = rb.[component_]
INNER JOIN [dbo].[asm_application] app ON app.[application_id] = cb.[application_id]
WHERE cb.[componentid] <> ca.[componentid] AND (ISNULL(ca.[attributes], 0) & 8) = 0 AND (ISNULL(cb.[attributes], 0) & 8) = 0 AND (ISNULL(ca.[attributes], 0) & 16) = 0 AND (ISNULL(cb.[attributes], 0) & 16) = 0
  AND ca.[application_id] = {APPLICATION_ID} AND cb.[application_id] IN ({CONFLICTING_APP_IDS})
ORDER BY cb.[application_id]
