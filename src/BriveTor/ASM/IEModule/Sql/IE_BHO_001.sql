-- IE_BHO_001 (and FF_BHO_001): the Browser Helper Objects the application registers, which Internet Explorer loads:
-- the class id and the registry key that registers it.
SELECT DISTINCT r.application_id,
       UPPER(SUBSTRING(r.[key], CHARINDEX('\Browser Helper Objects\{', r.[key]) + 24, 38)) AS ClassId,
       r.[key] AS Registration
FROM [dbo].[msi_registry] r
WHERE r.application_id IN ({APP_IDS})
  AND r.[key] LIKE '%\Browser Helper Objects\{%}'
ORDER BY r.application_id;
