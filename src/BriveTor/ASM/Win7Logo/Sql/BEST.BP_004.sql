-- BP_004: custom actions that run executables or scripts embedded in the package or installed by it (types 2, 5, 6, 18, 34, 50),
-- which best practice replaces with standard actions.
SELECT DISTINCT ca.[application_id], ca.[action], ca.[type], ca.[source], ca.[target]
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
  AND (ca.[type] & 63) IN (2, 5, 6, 18, 21, 22, 34, 37, 38, 50, 53, 54)
ORDER BY ca.[application_id]
