-- The custom actions that copy or duplicate files into the system folders themselves (file copies in custom actions
-- rather than the File and DuplicateFile tables): action, type, source and target.
SELECT ca.[application_id], ca.[action], ca.[type], ca.[source], ISNULL(ca.[expanded_target], ca.[target])
FROM [dbo].[msi_customaction] ca
WHERE ca.[application_id] IN ({APP_IDS})
AND (LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%copy %' OR LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%xcopy%'
     OR LOWER(ISNULL(ca.[expanded_target], ca.[target])) LIKE '%regsvr32%')
ORDER BY ca.[application_id], ca.[action]
