-- VMSOFFICE_001/002: files that the package installs into the folder of Microsoft Office {PROD_NAME} (Office{VERSION_NUMBER}):
-- the package is, or extends, that Office suite.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], ISNULL(mf.[version_number], 0) AS [version_number], mf.[version], '{PROD_NAME}' AS [product_name]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS}) AND mf.[target_path] LIKE '%\Microsoft Office\Office{VERSION_NUMBER}%'
ORDER BY mf.[application_id], mf.[long_filename]
