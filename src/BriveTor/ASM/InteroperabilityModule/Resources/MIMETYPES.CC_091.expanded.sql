-- CC_091: the MIME content types that two applications both register for the same extension: those of application {APPLICATION_ID} against the applications {CONFLICTING_APP_IDS}.
SELECT ca.[componentid] AS [Current Component ID],
       ca.[component] AS [Current Component],
       ca.[key_path] AS [Current KeyPath],
       ra.[contenttype] AS [Shared Content Type],
       ra.[extension_] AS [Shared Extension],
       app.[product_name] AS [Conflicting Product Name],
       cb.[componentid] AS [Conflicting Component ID],
       cb.[component] AS [Conflicting Component],
       cb.[key_path] AS [Conflicting KeyPath],
       cb.[application_id] AS [conflicting_application_id]
FROM [dbo].[msi_mime] ra
INNER JOIN [dbo].[msi_extension] ea ON ea.[application_id] = ra.[application_id] AND ea.[extension] = ra.[extension_]
INNER JOIN [dbo].[msi_component] ca ON ca.[application_id] = ea.[application_id] AND ca.[component] = ea.[component_]
INNER JOIN [dbo].[msi_mime] rb ON rb.[contenttype] = ra.[contenttype] AND rb.[extension_] = ra.[extension_] AND rb.[application_id] <> ra.[application_id]
INNER JOIN [dbo].[msi_extension] eb ON eb.[application_id] = rb.[application_id] AND eb.[extension] = rb.[extension_]
INNER JOIN [dbo].[msi_component] cb ON cb.[application_id] = eb.[application_id] AND cb.[component] = eb.[component_]
INNER JOIN [dbo].[asm_application] app ON app.[application_id] = cb.[application_id]
WHERE cb.[componentid] <> ca.[componentid]
  AND ca.[application_id] = {APPLICATION_ID} AND cb.[application_id] IN ({CONFLICTING_APP_IDS})
ORDER BY cb.[application_id]
