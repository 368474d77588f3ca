-- W7_OFF_CONTENT_001: the folders in which the applications install Office 2003 documents and templates.
SELECT DISTINCT mf.[application_id], mf.[target_path]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
  AND (LOWER(mf.[long_filename]) LIKE '%.doc' OR LOWER(mf.[long_filename]) LIKE '%.dot' OR LOWER(mf.[long_filename]) LIKE '%.xls'
       OR LOWER(mf.[long_filename]) LIKE '%.xlt' OR LOWER(mf.[long_filename]) LIKE '%.ppt' OR LOWER(mf.[long_filename]) LIKE '%.pot' OR LOWER(mf.[long_filename]) LIKE '%.mdb')
ORDER BY 1
