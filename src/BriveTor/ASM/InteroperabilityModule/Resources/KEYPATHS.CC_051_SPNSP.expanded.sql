-- CC_051_SPNSP: the components of two applications that install the same key path under different component codes (the component shared, permanent, the conflicting one non-shared, permanent): those of application {APPLICATION_ID} against the applications {CONFLICTING_APP_IDS}.
SELECT ca.[componentid] AS [Current Component ID],
       ca.[component] AS [Current Component],
       ca.[key_path] AS [Shared KeyPath],
       app.[product_name] AS [Conflicting Product Name],
       cb.[componentid] AS [Conflicting Component ID],
       cb.[component] AS [Conflicting Component],
       cb.[application_id] AS [conflicting_application_id]
FROM [dbo].[msi_component] ca
INNER JOIN [dbo].[msi_component] cb ON cb.[key_path] = ca.[key_path] AND cb.[application_id] <> ca.[application_id]
INNER JOIN [dbo].[asm_application] app ON app.[application_id] = cb.[application_id]
WHERE ca.[key_path] <> '' AND cb.[componentid] <> ca.[componentid] AND (ISNULL(ca.[attributes], 0) & 8) <> 0 AND (ISNULL(ca.[attributes], 0) & 16) <> 0 AND (ISNULL(cb.[attributes], 0) & 8) = 0 AND (ISNULL(cb.[attributes], 0) & 16) <> 0
  AND ca.[application_id] = {APPLICATION_ID} AND cb.[application_id] IN ({CONFLICTING_APP_IDS})
ORDER BY cb.[application_id]
