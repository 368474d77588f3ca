-- W7_OFF_PLGN_005: files of the components that register Office COM add-ins (Software\Microsoft\Office\...\Addins).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND EXISTS (SELECT 1 FROM [dbo].[msi_registry] r WHERE r.[application_id] = mf.[application_id] AND r.[component_] = mf.[component_]
          AND r.[key] LIKE 'Software\Microsoft\Office\%\Addins\%')
  AND (LOWER(mf.[long_filename]) LIKE '%.dll' OR LOWER(mf.[long_filename]) LIKE '%.exe')
ORDER BY mf.[application_id]
