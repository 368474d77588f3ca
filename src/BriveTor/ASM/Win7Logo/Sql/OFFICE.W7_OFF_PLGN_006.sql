-- W7_OFF_PLGN_006: Office 2003 add-ins the applications install (.xla, .xll, .wll, .ppa, .ecf).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.xla' OR LOWER(mf.[long_filename]) LIKE '%.xll' OR LOWER(mf.[long_filename]) LIKE '%.wll'
       OR LOWER(mf.[long_filename]) LIKE '%.ppa' OR LOWER(mf.[long_filename]) LIKE '%.ecf')
ORDER BY 1
