-- UAC_005b: immediate custom actions that change the machine (run EXEs or scripts) outside the elevated part of the sequence, on the image {OS_ID}.
SELECT DISTINCT ca.[application_id], ca.[action], ca.[type], ca.[source], ca.[target],
    CAST(CASE WHEN EXISTS (SELECT 1 FROM [dbo].[msi_installexecutesequence] s
                         INNER JOIN [dbo].[msi_installexecutesequence] si ON si.[application_id] = s.[application_id] AND si.[action] = 'InstallInitialize'
                         INNER JOIN [dbo].[msi_installexecutesequence] sf ON sf.[application_id] = s.[application_id] AND sf.[action] = 'InstallFinalize'
                         WHERE s.[application_id] = ca.[application_id] AND s.[action] = ca.[action]
                           AND s.[sequence] > si.[sequence] AND s.[sequence] < sf.[sequence]) THEN 1 ELSE 0 END AS bit)
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
  AND (ca.[type] & 1024) = 0 AND (ca.[type] & 7) IN (2, 5, 6, 18, 34, 50)
ORDER BY ca.[application_id]
