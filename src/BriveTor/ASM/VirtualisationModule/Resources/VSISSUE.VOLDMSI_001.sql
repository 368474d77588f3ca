-- VOLDMSI_001: Windows Installer packages (.msi) that the package carries and installs itself, which App-V 5 does not
-- sequence as part of the application.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_file] mf
WHERE mf.[application_id] IN ({APP_IDS}) AND mf.[long_filename] LIKE '%.msi'
ORDER BY mf.[application_id], mf.[long_filename]
