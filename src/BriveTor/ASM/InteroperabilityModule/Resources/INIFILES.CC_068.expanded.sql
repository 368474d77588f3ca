-- CC_068: the INI file entries (file, section and key) that two applications write with different values: those of application {APPLICATION_ID} against the applications {CONFLICTING_APP_IDS}.
SELECT ca.[componentid] AS [Current Component ID],
       ca.[component] AS [Current Component],
       ISNULL(da.[target_path], ra.[dirproperty]) AS [Shared Target Path],
       ra.[filename] AS [Shared Filename],
       ra.[section] AS [Shared Section],
       ra.[key] AS [Shared Key],
       app.[product_name] AS [Conflicting Product Name],
       cb.[componentid] AS [Conflicting Component ID],
       cb.[component] AS [Conflicting Component],
       cb.[application_id] AS [conflicting_application_id]
FROM [dbo].[msi_inifile] ra
INNER JOIN [dbo].[msi_component] ca ON ca.[application_id] = ra.[application_id] AND ca.[component] = ra.[component_]
LEFT JOIN [dbo].[msi_directory] da ON da.[application_id] = ra.[application_id] AND da.[directory] = ra.[dirproperty]
INNER JOIN [dbo].[msi_inifile] rb ON rb.[filename] = ra.[filename] AND rb.[section] = ra.[section] AND rb.[key] = ra.[key] AND rb.[application_id] <> ra.[application_id]
LEFT JOIN [dbo].[msi_directory] db ON db.[application_id] = rb.[application_id] AND db.[directory] = rb.[dirproperty]
INNER JOIN [dbo].[msi_component] cb ON cb.[application_id] = rb.[application_id] AND cb.[component] = rb.[component_]
INNER JOIN [dbo].[asm_application] app ON app.[application_id] = cb.[application_id]
WHERE ISNULL(db.[target_path], ISNULL(rb.[dirproperty], '')) = ISNULL(da.[target_path], ISNULL(ra.[dirproperty], ''))
  AND ISNULL(rb.[value], '') <> ISNULL(ra.[value], '') AND cb.[componentid] <> ca.[componentid]
  AND ca.[application_id] = {APPLICATION_ID} AND cb.[application_id] IN ({CONFLICTING_APP_IDS})
ORDER BY cb.[application_id]
