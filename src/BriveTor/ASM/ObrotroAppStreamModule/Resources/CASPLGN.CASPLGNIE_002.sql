-- CASPLGNIE_002: ActiveX controls (.ocx) that the package installs for Internet Explorer.
SELECT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], ISNULL(mf.[version_number], 0) AS [version_number]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] fi ON fi.[hash] = mf.[file_hash]
WHERE mf.[application_id] IN ({APP_IDS}) AND mf.[long_filename] LIKE '%.ocx'
ORDER BY mf.[application_id], mf.[long_filename]
