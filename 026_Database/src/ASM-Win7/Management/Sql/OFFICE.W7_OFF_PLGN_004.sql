-- W7_OFF_PLGN_004: add-ins the applications install into the Office startup folders (XLSTART, STARTUP).
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (mf.[target_path] LIKE '%\XLSTART%' OR mf.[target_path] LIKE '%\STARTUP%')
  AND (LOWER(mf.[long_filename]) LIKE '%.xla' OR LOWER(mf.[long_filename]) LIKE '%.xll' OR LOWER(mf.[long_filename]) LIKE '%.dot'
       OR LOWER(mf.[long_filename]) LIKE '%.wll' OR LOWER(mf.[long_filename]) LIKE '%.ppa')
ORDER BY mf.[application_id]
