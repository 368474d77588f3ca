-- W7_MSI_DEPLOY_008: entries the package writes to the Windows INI files (win.ini, system.ini).
SELECT DISTINCT ini.[application_id], ini.[filename], ini.[section], ini.[key], ini.[value]
FROM [dbo].[msi_inifile] ini
WHERE ini.[application_id] IN ({APP_IDS})
  AND (LOWER(ini.[filename]) IN ('win.ini', 'system.ini') OR ini.[dirproperty] = 'WindowsFolder')
ORDER BY 1
