-- LEGDOC_001: legacy help documents (WinHelp .hlp/.cnt) the applications install.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.hlp' OR LOWER(mf.[long_filename]) LIKE '%.cnt')
ORDER BY mf.[application_id]
