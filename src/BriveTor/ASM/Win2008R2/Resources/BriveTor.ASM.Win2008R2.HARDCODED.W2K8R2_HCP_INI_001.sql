-- The INI file entries the applications write with a drive letter path: file, section, key and value.
SELECT i.[application_id], i.[filename], i.[section], i.[key], i.[value]
FROM [dbo].[msi_inifile] i
WHERE i.[application_id] IN ({APP_IDS})
AND i.[value] LIKE '%[a-zA-Z]:\%'
ORDER BY i.[application_id], i.[filename], i.[section], i.[key]
