-- The HTML Applications and compiled help (.hta, .chm) the applications install, which Internet Explorer Enhanced
-- Security Configuration blocks: component, file and where.
SELECT mf.[application_id], mf.[component_], mf.[long_filename], mf.[target_path]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS})
AND (LOWER(mf.[long_filename]) LIKE '%.hta' OR LOWER(mf.[long_filename]) LIKE '%.chm')
ORDER BY mf.[application_id], mf.[long_filename]
