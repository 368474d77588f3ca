-- The executable custom actions that impersonate the user, which UAC runs without the rights to change the machine.
-- Columns: action, type, source, target and whether it runs in the deferred (InstallInitialize..InstallFinalize) script.
SELECT ca.[application_id], ca.[action], ca.[type], ca.[source], ISNULL(ca.[expanded_target], ca.[target]),
       CAST(CASE WHEN seq.[sequence] > ii.[sequence] AND seq.[sequence] < fi.[sequence] THEN 1 ELSE 0 END AS BIT)
FROM [dbo].[msi_customaction] ca
LEFT OUTER JOIN [dbo].[msi_installexecutesequence] seq ON seq.[application_id] = ca.[application_id] AND seq.[action] = ca.[action]
LEFT OUTER JOIN [dbo].[msi_installexecutesequence] ii ON ii.[application_id] = ca.[application_id] AND ii.[action] = 'InstallInitialize'
LEFT OUTER JOIN [dbo].[msi_installexecutesequence] fi ON fi.[application_id] = ca.[application_id] AND fi.[action] = 'InstallFinalize'
WHERE ca.[application_id] IN ({APP_IDS})
AND (ca.[type] & 0x3F) IN (2, 18, 34, 50)
AND (ca.[type] & 0x800) = 0
ORDER BY ca.[application_id], ca.[action]
