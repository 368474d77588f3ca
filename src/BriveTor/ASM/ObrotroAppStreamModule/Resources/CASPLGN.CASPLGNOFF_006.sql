-- CASPLGNOFF_006: files that the package installs into the Microsoft Office folders, which streaming keeps in the profile.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS}) AND mf.[target_path] LIKE '%\Microsoft Office\%'
ORDER BY mf.[application_id], mf.[long_filename]
