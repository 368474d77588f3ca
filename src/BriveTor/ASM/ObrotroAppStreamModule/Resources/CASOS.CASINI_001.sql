-- CASINI_001: INI file entries that the package writes (IniFile table).
SELECT i.[application_id], i.[filename], ISNULL(d.[target_path], i.[dirproperty]) AS [directory], i.[section], i.[key], i.[value]
FROM [dbo].[msi_inifile] i
LEFT JOIN [dbo].[msi_directory] d ON d.[application_id] = i.[application_id] AND d.[directory] = i.[dirproperty]
WHERE i.[application_id] IN ({APP_IDS})
ORDER BY i.[application_id], i.[filename], i.[section], i.[key]
