-- BP_005: executables and libraries without version information, which Windows Installer cannot version when it repairs
-- or upgrades them.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.exe' OR LOWER(mf.[long_filename]) LIKE '%.dll' OR LOWER(mf.[long_filename]) LIKE '%.ocx')
  AND (mf.[version] IS NULL OR mf.[version] = '')
ORDER BY mf.[application_id]
