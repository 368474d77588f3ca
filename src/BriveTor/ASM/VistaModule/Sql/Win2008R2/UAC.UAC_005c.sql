-- UAC_005c: deferred custom actions that impersonate the user and so run without administrator rights under UAC.
SELECT DISTINCT ca.[application_id], ca.[action], ca.[type], ca.[source], ca.[target],
    CAST(CASE WHEN EXISTS (SELECT 1 FROM [dbo].[msi_installexecutesequence] s
                         INNER JOIN [dbo].[msi_installexecutesequence] si ON si.[application_id] = s.[application_id] AND si.[action] = 'InstallInitialize'
                         INNER JOIN [dbo].[msi_installexecutesequence] sf ON sf.[application_id] = s.[application_id] AND sf.[action] = 'InstallFinalize'
                         WHERE s.[application_id] = ca.[application_id] AND s.[action] = ca.[action]
                           AND s.[sequence] > si.[sequence] AND s.[sequence] < sf.[sequence]) THEN 1 ELSE 0 END AS bit)
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
  AND (ca.[type] & 1024) = 1024 AND (ca.[type] & 2048) = 0
ORDER BY ca.[application_id]
